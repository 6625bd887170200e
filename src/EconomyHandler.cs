/// <summary>
/// Holds two static arrays of weapon and level records, each a plain data class. Each class has a
/// field-by-field constructor and a default constructor that sets numbers to -1 and strings to a
/// single space. Each also has a ShowData method that logs every field on one line.
/// </summary>
public class EconomyHandler
{
    public class Weapon
    {
        public string id;
        public int damage, zoom, clipSize, price;

        public Weapon()
        {
            id = " ";
            // A chained assignment gives all four numbers -1 in one statement; id becomes a single
            // space, not an empty string.
            damage = zoom = clipSize = price = -1;
        }

        public Weapon(string id, int damage, int zoom, int clipSize, int price)
        {
            this.id = id;
            this.damage = damage;
            this.zoom = zoom;
            this.clipSize = clipSize;
            this.price = price;
        }

        public void ShowData()
        {
            UnityEngine.Debug.Log("ID = " + id + ", Damage = " + damage + ", Zoom = " + zoom + ", ClipSize = " + clipSize + ", Price = " + price);
        }
    }

    public class Level
    {
        public int levelNo, time, levelStatus, rewardInCash, rewardInXP, recomendedWeaponIndex;
        public string levelObjective, recomendedWeapon;

        public Level()
        {
            // All six numbers get -1 through one chained assignment, and both strings get a single
            // space.
            levelNo = time = levelStatus = rewardInCash = rewardInXP = recomendedWeaponIndex = -1;
            levelObjective = recomendedWeapon = " ";
        }

        /// <summary>
        /// Parameter order differs from field order: the objective comes fourth and the weapon name
        /// seventh, so positional arguments must follow this list.
        /// </summary>
        public Level(int levelNo, int time, int levelStatus, string levelObjective, int rewardInCash, int rewardInXP, string recomendedWeapon, int recomendedWeaponIndex)
        {
            this.levelNo = levelNo;
            this.time = time;
            this.levelStatus = levelStatus;
            this.levelObjective = levelObjective;
            this.rewardInCash = rewardInCash;
            this.rewardInXP = rewardInXP;
            this.recomendedWeapon = recomendedWeapon;
            this.recomendedWeaponIndex = recomendedWeaponIndex;
        }

        public void ShowData()
        {
            UnityEngine.Debug.Log("LevelNo = " + levelNo + ", Time = " + time + ", LevelStatus = " + levelStatus + ", LevelObjective = " + levelObjective + ", RewardInCash = " + rewardInCash + ", RewardInXP = " + rewardInXP + ", RecomendedWeapon = " + recomendedWeapon + ", RecomendedWeaponIndex = " + recomendedWeaponIndex);
        }
    }

    /// <summary>
    /// Static fields start null and this class never fills them, so they stay null until assigned;
    /// every reader shares one copy.
    /// </summary>
    public static Weapon[] weaponsArr;
    public static Level[] levelsArr;
}
