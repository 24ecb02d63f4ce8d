using UnityEngine;

/// <summary>
/// Loops a SpriteRenderer through ObjectSprites, one frame every FrameTime seconds of game time.
/// </summary>
public class SpriteAnimator : MonoBehaviour
{
    public SpriteRenderer ObjectSpriteRenderer;
    public Sprite[] ObjectSprites;
    public float FrameTime = 0.25f;

    void Start()
    {
        if (ObjectSpriteRenderer == null)
        {
            ObjectSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        }
    }

    void Update()
    {
        ObjectSpriteRenderer.sprite = ObjectSprites[(int)(Time.time / FrameTime) % ObjectSprites.Length];
    }
}
