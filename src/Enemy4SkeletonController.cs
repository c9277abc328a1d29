/*
 * Adds a Defend animation, played while the state is Attack, and a shield sound played through the
 * serialized AudioSource.
 */
using UnityEngine;

public class Enemy4SkeletonController : EnemySkeletonController
{
    [SerializeField] private AudioSource m_AudioSource;
    public void SetStateDefend()
    {
        enemyState = EnemyState.Attack;
        PlayAnimation("Defend");
    }

    void AudioShield()
    {
        SoundManager.instance.EnemyPlayShield(m_AudioSource);
    }
}
