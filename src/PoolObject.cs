/*
 * Pooled objects call Destroy to deactivate, not destroy, staying reusable.
 */
using UnityEngine;

public class PoolObject : MonoBehaviour
{
    public virtual void OnObjectReuse()
    {

    }

    public void Destroy()
    {
        gameObject.SetActive(false);
    }
}
