/*
 * Any object tagged Enemy that enters this trigger takes skill-1 damage from PlayerManager, with
 * false as the second argument.
 */
using UnityEngine;

public class PlayerSkill1 : MonoBehaviour {
    private void OnTriggerEnter(Collider col) {
        if (col.gameObject.tag == "Enemy") {
            IEnemyDamagedBySkill enemy = col.gameObject.GetComponent<IEnemyDamagedBySkill>();
            enemy.DamagedBySkill(PlayerManager.instance.CaculateDamageSKill(1), false);
        }
    }
}
