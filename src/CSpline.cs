/*
 * Keeps an ordered list of 3D points, each with a tangent vector, and evaluates a position along
 * the whole chain from one parameter between 0 and 1. Points are appended with Add, either with an
 * explicit tangent or with one taken from the previous point. Calc maps the parameter to one
 * segment and interpolates between its two points, either linearly or with cubic Hermite weights.
 * Calc and IsOK both need at least two points, and Clear empties the list.
 */
namespace DXPresentation
{
    using System;
    using System.Collections;
    
    internal class CSpline
    {
        private ArrayList Splines;

        public CSpline()
        {
            this.Splines = new ArrayList();
        }

        public void Add(float x, float y, float z)
        {
            // The first point gets a zero tangent; each later point gets its offset from the
            // previous point, so adding (3,0,0) after (1,0,0) stores the tangent (2,0,0).
            float vx = 0;
            float vy = 0;
            float vz = 0;

            if (Splines.Count != 0)
            {
                // 0でないときはaddしたときにチェーンがつながるようにする
                SplineElement s = (SplineElement)Splines[Splines.Count - 1];
                vx = x - s.x;
                vy = y - s.y;
                vz = z - s.z;
            }

            Splines.Add(new SplineElement(x, y, z, vx, vy, vz));
        }

        public void Add(float x, float y, float z, float vx, float vy, float vz)
        {
            Splines.Add(new SplineElement(x, y, z, vx, vy, vz));
        }

        // t は　0〜１で計算
        public bool Calc(double t_in, out float x, out float y, out float z, Mode mode)
        {
            float t;
            int CurrentIndex;
            SplineElement Current, Next;
            float h00, h01, h10, h11;
            int NextIndex;
            double dt;

            x = y = z = 0;

            // 範囲外づかみなおし
            if (t_in > 1)
            {
                t_in = 1;
            }
            if (t_in < 0)
            {
                t_in = 0;
            }

            if (Splines.Count <= 1)
            {
                return false;
            }

            // Each of the Count-1 segments takes an equal share of the parameter; with 5 points dt
            // is 0.25, and t_in 0.6 gives segment 2 with local t 0.4.
            dt = 1.0 / (Splines.Count - 1);         // 登録点数を考慮した"時間"

            CurrentIndex = (int)(t_in / dt);
            // At t_in = 1 the division lands one past the last segment, so it is pulled back to
            // the last one with local t = 1; with 5 points that is segment 3.
            if (CurrentIndex >= Splines.Count - 1)
            {
                CurrentIndex = Splines.Count - 2;   // t = 1 : 最後の区間の終点
            }
            t = (float)((t_in / dt) - CurrentIndex);
            NextIndex = (CurrentIndex + 1);

            Current = (SplineElement)Splines[CurrentIndex];
            Next = (SplineElement)Splines[NextIndex];

            switch (mode)
            {
                case Mode.LINEAR:
                    x = (Current.x + (Next.x - Current.x) * t);
                    y = (Current.y + (Next.y - Current.y) * t);
                    z = (Current.z + (Next.z - Current.z) * t);
                    break;

                case Mode.SPLINE:
                    // At t = 0 only h00 is non-zero, so the result is Current; at t = 1 only h11
                    // is non-zero, so the result is Next. h01 and h10 weight the two tangents, and
                    // the tangents are not scaled by dt.
                    h00 = (2 * t + 1) * (1 - t) * (1 - t);
                    h01 = t * (1 - t) * (1 - t);
                    h10 = -(t * t) * (1 - t);
                    h11 = (t * t) * (3 - 2 * t);

                    x = Current.x * h00 + Current.vx * h01 + Next.vx * h10 + Next.x * h11;
                    y = Current.y * h00 + Current.vy * h01 + Next.vy * h10 + Next.y * h11;
                    z = Current.z * h00 + Current.vz * h01 + Next.vz * h10 + Next.z * h11;
                    break;
            }

            return true;
        }

        public void Clear()
        {
            Splines.Clear();
        }

        public bool IsOK()
        {
            if (Splines.Count <= 1) return false;
            else return true;
        }

        public enum Mode
        {
            LINEAR,
            SPLINE
        }

        /// <summary>
        /// Holds one point's position and its tangent, stored as plain public fields.
        /// </summary>
        private class SplineElement
        {
            public float x, y, z;
            public float vx, vy, vz;

            public SplineElement(float x_in, float y_in, float z_in, float vx_in, float vy_in, float vz_in)
            {
                x = x_in; y = y_in; z = z_in;
                vx = vx_in; vy = vy_in; vz = vz_in;
            }

            public SplineElement()
            {
                x = y = z = 0;
                vx = vy = vz = 0;
            }
        }
    }
}
