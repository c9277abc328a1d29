/*
 * Works like skill 1's trigger, but with skill-2 damage and true as the second argument to
 * DamagedBySkill.
 */
using UnityEngine;

public class PlayerSkill2 : MonoBehaviour {

    PlayerManager manager;

    private void Start() {
        manager = PlayerManager.instance;
    }

    private void OnTriggerEnter(Collider col) {
        if (col.gameObject.tag == "Enemy") {
            IEnemyDamagedBySkill enemy = col.gameObject.GetComponent<IEnemyDamagedBySkill>();
            enemy.DamagedBySkill(manager.CaculateDamageSKill(2), true);
        }
    }
}
