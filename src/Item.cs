/*
 * Pickup that, when it collides with a Player-tagged object, passes its star value to the
 * ItemsManager add method matching its type and then removes itself.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public int id;
    public int type; // 1-sword, 2-armor, 3-ring, 4-pendant
    public Sprite image;
    public string name;
    public int star;

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Player")
        {
            // Types other than 1 to 4 add nothing, but the pickup is still destroyed below.
            switch (type)
            {
                case 1:
                    {
                        ItemsManager.instance.AddSword(star);
                        break;
                    }
                case 2:
                    {
                        ItemsManager.instance.AddArmor(star);
                        break;
                    }
                case 3:
                    {
                        ItemsManager.instance.AddRing(star);
                        break;
                    }
                case 4:
                    {
                        ItemsManager.instance.AddPendant(star);
                        break;
                    }
            }

            // This is Unity's object Destroy, so the pickup is removed outright rather than
            // returned to a pool.
            Destroy(gameObject);
        }
    }
}
