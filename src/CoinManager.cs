/*
 * Pooled coin that jumps with a random impulse each time it is enabled. It pays coinValue to the
 * game manager and shows a popup and sound when it touches a Player-tagged object. If it is not
 * collected within timeLife seconds, it blinks and then calls the pool's Destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinManager : PoolObject
{
    [SerializeField] float timeLife;

    public int coinValue;

    Rigidbody m_rb;

    SpriteRenderer m_sprite;

    private void OnEnable()
    {
        m_rb = GetComponent<Rigidbody>();

        m_sprite = GetComponent<SpriteRenderer>();
        // A blink can leave the sprite hidden when the coin went back to the pool.
        m_sprite.enabled = true;

        // The integer Range excludes its max, so x is -3 to 2 and y is 5 to 7.
        int x = Random.Range(-3, 3);
        int y = Random.Range(5, 8);

        m_rb.AddForce(new Vector2(x, y), ForceMode.Impulse);

        // The life timer restarts on every enable, so each reuse from the pool gets a full
        // timeLife.
        StartCoroutine(CountDownLed());
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Player")
        {
            GamePlayManager.instance.AddTotalCoinReward(coinValue);
            UIGamePlayManager.instance.FloatingPopCoin(transform.position, "+" + coinValue);
            SoundManager.instance.PlayCoin();
            Destroy();
        }
    }

    IEnumerator CountDownLed()
    {
        yield return new WaitForSeconds(timeLife);

        StartCoroutine(CoinLed());
    }

    IEnumerator CoinLed()
    {
        int count = 0;
        int countLed = 6;

        // count runs from 0 to 6 inclusive, giving seven toggles 0.15 s apart, about 1.05 s in
        // total, and the sprite ends hidden.
        while(count <= countLed)
        {
            m_sprite.enabled = !m_sprite.enabled;
            count++;

            yield return new WaitForSeconds(0.15f);
        }


        Destroy();
    }
}
