/*
 * Numeric helpers for images: a fit-inside scale factor, float-to-int rounding with halves away
 * from zero, and an in-place bilinear resize of a texture. None of the classes keeps state.
 */
using UnityEngine;

namespace U3DFrameWork
{
    public static class UtilTool
    {
        /// <summary>
        /// The scale that fits w x h inside maxW x maxH, keeping the aspect.
        /// </summary>
        public static float getScale(float w, float h, float maxW, float maxH)
        {
            // The smaller ratio keeps both sides in bounds: 400x200 into 100x100 gives min(0.25,
            // 0.5) = 0.25, so 100x50.
            return System.Math.Min(maxW / w, maxH / h);
        }
    }

    public static class MyMathUtil
    {
        public static int floatToInt32(float f)
        {
            // Rounds 2.5 to 3 and -2.5 to -3, where Round's default gives 2 and -2.
            return (int)System.Math.Round(f, System.MidpointRounding.AwayFromZero);
        }
    }

    public static class TextureScaleUtil
    {
        /// <summary>
        /// Resizes the texture's pixels in place to newW x newH by bilinear sampling.
        /// </summary>
        public static void Bilinear(Texture2D tex, int newW, int newH)
        {
            Color[] src = tex.GetPixels();
            int w = tex.width;
            int h = tex.height;
            Color[] dst = new Color[newW * newH];
            // Maps end pixels onto end pixels: w=4, newW=7 gives rx=0.5, so x=3 samples source
            // 1.5; a one-wide target takes 0 and never divides by zero.
            float rx = newW > 1 ? (w - 1f) / (newW - 1f) : 0f;
            float ry = newH > 1 ? (h - 1f) / (newH - 1f) : 0f;
            for (int y = 0; y < newH; y++)
            {
                float fy = y * ry;
                int y0 = (int)fy;
                // Clamping keeps the last row inside the source array.
                int y1 = System.Math.Min(y0 + 1, h - 1);
                float ty = fy - y0;
                for (int x = 0; x < newW; x++)
                {
                    float fx = x * rx;
                    int x0 = (int)fx;
                    int x1 = System.Math.Min(x0 + 1, w - 1);
                    float tx = fx - x0;
                    Color top = lerp(src[y0 * w + x0], src[y0 * w + x1], tx);
                    Color bottom = lerp(src[y1 * w + x0], src[y1 * w + x1], tx);
                    dst[y * newW + x] = lerp(top, bottom, ty);
                }
            }
            // The old pixels must be read into src before this call.
            tex.Resize(newW, newH);
            tex.SetPixels(dst);
            tex.Apply();
        }

        private static Color lerp(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }
}
