using UnityEngine;

public class DoorAnimation : MonoBehaviour
{
    public GameObject door1, door2; //obj mei kai hissay hoon wo door1, door2 hay
    public bool openDoors;
    bool once;

    void Start()
    {
        // With openDoors set, the doors open at start and the trigger can still open them once
        // more.
        if (openDoors)  //method to open doors
            OpenTheDoors();
    }

    void OpenTheDoors()
    {
        // Either door may be left unassigned; only the assigned ones play.
        if (door1)
            door1.GetComponent<Animation>().Play();

        if (door2)
            door2.GetComponent<Animation>().Play();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player") && !once)
        {
            once = true;
            OpenTheDoors();
        }
    }
}
