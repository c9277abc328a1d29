/*
 * Plays slash animations and toggles skill 1 objects, picked by index from inspector-assigned
 * arrays.
 */
using UnityEngine;

public class PlayerEffect : MonoBehaviour
{
    [SerializeField] Animator[] attackAnim;
    [SerializeField] GameObject[] skill1;

    Vector3 scaleXSmash;

    void Start()
    {
        

    }
    public void PlaySlash(int index)
    {
        // Plays the state named Slash plus the index on layer 0 from its start.
        attackAnim[index].Play("Slash" + index,0,0);
    }

    public void EnableSkill1(int index)
    {
        skill1[index].SetActive(true);
    }
    
    public void DisableSkill1(int index)
    {
        skill1[index].SetActive(false);
    }
}
