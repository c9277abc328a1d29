/*
 * Plays map music and sound effects: every public method pairs one serialized clip with a source
 * and hands both to Play, which swaps the clip in and restarts the source. Background and coin
 * clips use the manager's own music and effect sources, while buffalo and enemy clips play on a
 * source the caller passes.
 */
using UnityEngine;

/// <summary>
/// Music and effects of a map. Enemy sounds play on the enemy's own AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites it, so with two managers in a scene the one that woke last is used.
    /// </summary>
    public static SoundManager instance;

    [SerializeField] private AudioSource music;
    [SerializeField] private AudioSource effect;

    [SerializeField] private AudioClip bgMusic;
    [SerializeField] private AudioClip bgWin;
    [SerializeField] private AudioClip bgLose;
    [SerializeField] private AudioClip coin;

    [Header("Buffalo")]
    [SerializeField] private AudioClip bufAttack;
    [SerializeField] private AudioClip bufDash;
    [SerializeField] private AudioClip bufStartThrow;
    [SerializeField] private AudioClip bufThrow;
    [SerializeField] private AudioClip bufDie;

    [Header("Enemy")]
    [SerializeField] private AudioClip enemyShield;
    [SerializeField] private AudioClip enemyArrow;
    [SerializeField] private AudioClip enemyExplosion;

    private void Awake()
    {
        instance = this;
    }

    public void PlayBGMusic()
    {
        Play(music, bgMusic);
    }

    /// <summary>
    /// Background, win and lose clips share the music source, so each replaces whatever music was
    /// playing.
    /// </summary>
    public void PlayBGWin()
    {
        Play(music, bgWin);
    }

    public void PlayBGLose()
    {
        Play(music, bgLose);
    }

    /// <summary>
    /// All coin sounds share the effect source, so a new one restarts it and cuts off the last.
    /// </summary>
    public void PlayCoin()
    {
        Play(effect, coin);
    }

    public void BufPlayAttack(AudioSource source)
    {
        Play(source, bufAttack);
    }

    public void BufPlayDash(AudioSource source)
    {
        Play(source, bufDash);
    }

    public void BufPlayStartThrow(AudioSource source)
    {
        Play(source, bufStartThrow);
    }

    public void BufPlayThrow(AudioSource source)
    {
        Play(source, bufThrow);
    }

    public void BufPlayDie(AudioSource source)
    {
        Play(source, bufDie);
    }

    public void EnemyPlayShield(AudioSource source)
    {
        Play(source, enemyShield);
    }

    public void EnemyPlayArrow(AudioSource source)
    {
        Play(source, enemyArrow);
    }

    public void EnemyPlayExplosion(AudioSource source)
    {
        Play(source, enemyExplosion);
    }

    private void Play(AudioSource source, AudioClip clip)
    {
        source.clip = clip;
        source.Play();
    }
}
