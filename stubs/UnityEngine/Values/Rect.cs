// Stand-in for the Unity engine's Rect: x, y (the minimum corner), width and height.
using System;

namespace UnityEngine
{
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        // Setting the centre moves the rect and keeps its size.
        public Vector2 center
        {
            get => new Vector2(x + width / 2f, y + height / 2f);
            set
            {
                x = value.x - width / 2f;
                y = value.y - height / 2f;
            }
        }

        // Setting the size keeps x and y (the minimum corner), as the engine does.
        public Vector2 size
        {
            get => new Vector2(width, height);
            set
            {
                width = value.x;
                height = value.y;
            }
        }

        // With allowInverse, a rect of negative width or height is first turned the right way round.
        public bool Overlaps(Rect other, bool allowInverse)
        {
            Rect a = this;
            if (allowInverse)
            {
                a = Straight(a);
                other = Straight(other);
            }
            return other.x + other.width > a.x && other.x < a.x + a.width
                && other.y + other.height > a.y && other.y < a.y + a.height;
        }

        static Rect Straight(Rect r)
        {
            if (r.width < 0f)
            {
                r.x += r.width;
                r.width = -r.width;
            }
            if (r.height < 0f)
            {
                r.y += r.height;
                r.height = -r.height;
            }
            return r;
        }
    }
}
