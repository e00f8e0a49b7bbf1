/*
 * Animates a sprite sheet: each time more than speed seconds pass, it advances a frame index and
 * points the main texture's offset and scale at that grid tile.
 */
using UnityEngine;

public class animationyay : MonoBehaviour {
    public int uvAnimationTileX;
    public int uvAnimationTileY;
    public float speed;
    private float t;
    private int index;
    public animationyay() {
        uvAnimationTileX = 4;
        uvAnimationTileY = 4;
        speed = 0.5f;
    }
    public void Start() { }
    public void Update() {
        t += Time.deltaTime;
        if (t <= this.speed) return;
        t = 0;
        index++;
        index %= uvAnimationTileX * uvAnimationTileY;
        // Frames run 1 to 7 once, then 8 resets to 4, so the animation loops over 4 to 7.
        if (index > 7) index = 4;
        Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
        int uIndex = index % uvAnimationTileX;
        int vIndex = index / uvAnimationTileX;
        // For frame 5 in a 4x4 grid, the offset is (0.25, 1.5).
        Vector2 offset = new Vector2(uIndex * size.x, 2.0f - size.y - vIndex * size.y);
        this.renderer.material.SetTextureOffset("_MainTex", offset);
        this.renderer.material.SetTextureScale("_MainTex", size);
    }
}
