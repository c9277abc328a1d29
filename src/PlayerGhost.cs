/*
 * Shows a pooled, fading copy of the player: Init places it at a given position with the player's
 * rotation and animation frame, then each frame lowers its colour alpha and counts down its
 * lifetime, calling Destroy when that runs out.
 */
using UnityEngine;

public class PlayerGhost : PoolObject {

    [SerializeField] float timeLife;
    [SerializeField] Animator animator;
    float timeOrg;
    [SerializeField] Renderer m_Mat;
    int fillPhase;
    [SerializeField] Color fillPhaseColor;
    Color orgColor;
    MaterialPropertyBlock block;
    float alpha = 0.5f;

    void OnEnable()
    {
        timeOrg = timeLife;

        // Resets state on every enable so a reused object starts at full lifetime and alpha 0.5.
        block = new MaterialPropertyBlock();

        alpha = 0.5f;
        fillPhaseColor.a = alpha;

        fillPhase = Shader.PropertyToID("_Color");
        block.SetColor(fillPhase, fillPhaseColor);

        m_Mat.SetPropertyBlock(block);
    }
    
    public void Init(Vector3 pos, string curAnimation, float curTime)
    {
        // Z is fixed at 2, ignoring pos.z.
        transform.position = new Vector3(pos.x, pos.y, 2);
        transform.rotation = PlayerController.instance.transform.rotation;
        animator.Play(curAnimation,0,curTime);
    }

    void Update()
    {
        timeOrg -= Time.deltaTime;

        // Alpha drops 0.05 per frame, not per second, so from 0.5 it reaches 0 after ten frames
        // whatever timeLife is.
        alpha -= 0.05f;
        fillPhaseColor = new Color(fillPhaseColor.r, fillPhaseColor.g, fillPhaseColor.b, alpha);
        block.SetColor(fillPhase, fillPhaseColor);
        m_Mat.SetPropertyBlock(block);
        
        if (timeOrg <= 0)
        {
            Destroy();
        }
    }
}
