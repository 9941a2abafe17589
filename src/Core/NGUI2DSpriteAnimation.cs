/*
 * Lets an Animator-driven SpriteRenderer animation show through NGUI: the renderer stays hidden,
 * and each frame its current sprite is copied to the UI2DSprite. On a sprite change the widget is
 * either set to the fixed size or sized to the sprite.
 */
using UnityEngine;

namespace Core
{
    [RequireComponent(typeof(Animator)), RequireComponent(typeof(SpriteRenderer)), RequireComponent(typeof(UI2DSprite))]
    public class NGUI2DSpriteAnimation : MonoBehaviour
    {
        [SerializeField]
        private bool fixedSize;

        [SerializeField]
        private int width;
        [SerializeField]
        private int height;

        private SpriteRenderer spriteRenderer;
        private UI2DSprite ui2dSprite;

        void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
            ui2dSprite = GetComponent<UI2DSprite>();

            // To use hierarchy
            spriteRenderer.enabled = false;
        }

        void Update()
        {
            if (spriteRenderer.sprite == null)
            {
                // An empty animation frame clears the widget instead of keeping the last sprite.
                ui2dSprite.sprite2D = null;
            }
            else if (ui2dSprite.sprite2D != spriteRenderer.sprite)
            {
                ui2dSprite.nextSprite = spriteRenderer.sprite;

                if (fixedSize)
                {
                    ui2dSprite.width = width;
                    ui2dSprite.height = height;
                }
                else
                {
                    MakePixelPerfect();
                }
            }
        }

        private void MakePixelPerfect()
        {
            // Nothing is resized when no sprite is pending.
            if (ui2dSprite.nextSprite != null)
            {
                var rect = ui2dSprite.nextSprite.textureRect;

                int x = Mathf.RoundToInt(rect.width);
                int y = Mathf.RoundToInt(rect.height);

                // Odd sizes are rounded up to even; e.g. a 33x20 texture rect gives a 34x20
                // widget.
                if ((x & 1) == 1) { ++x; }
                if ((y & 1) == 1) { ++y; }

                ui2dSprite.width = x;
                ui2dSprite.height = y;
            }
        }
    }
}
