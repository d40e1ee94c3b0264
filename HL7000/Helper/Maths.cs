/*
 * Numeric helpers: GPS distance in metres, either by haversine or by a flat approximation. Also a
 * generic swap, a line's angle in degrees, and conversion between Unix seconds and DateTime.
 */
using System;

namespace HL7000.Helper
{
    class Maths
    {
        /// <summary>
        /// 计算两点位置的距离，返回两点的距离，单位米
        /// </summary>
        /// <param name="fLat1">第一点纬度</param>
        /// <param name="fLng1">第一点经度</param>
        /// <param name="fLat2">第二点纬度</param>
        /// <param name="fLng2">第二点经度</param>
        /// <returns></returns>
        public static double GetDistFromGps(double fLat1, double fLng1, double fLat2, double fLng2, bool hHighAccu=false)
        {
            double cDist = 0;

            // The radius is in kilometres, so both branches yield kilometres and the final ×1000
            // gives metres.
            const double EARTH_RADIUS = 6371; //地球半径近似值

            if (hHighAccu == true)  // 高精度
            {
                // Haversine: b is the squared half-chord and A the central angle in radians.
                var S = (fLat2 - fLat1) * Math.PI / 180;
                var X = (fLng2 - fLng1) * Math.PI / 180;
                var Y1 = fLat1 * Math.PI / 180;
                var Y2 = fLat2 * Math.PI / 180;
                var sinA = Math.Sin(S / 2);
                var sinB = Math.Sin(X / 2);
                var b = sinA * sinA + sinB * sinB * Math.Cos(Y1) * Math.Cos(Y2);
                var A = 2 * Math.Atan2(Math.Sqrt(b), Math.Sqrt(1 - b));
                cDist = EARTH_RADIUS * A;
            }
            else     // 标准精度
            {
                // Flat approximation: longitude difference scaled by the cosine of the mean
                // latitude, then Pythagoras; 1° of latitude gives 0.017453 × 6371 ≈ 111.19 km,
                // returned as about 111195 m.
                var x_dist = (fLng2 - fLng1) * Math.PI / 180 * Math.Cos((fLat1 + fLat2) * Math.PI / 180 / 2);
                var y_dist = (fLat2 - fLat1) * Math.PI / 180;
                cDist = Math.Sqrt(x_dist * x_dist + y_dist * y_dist) * EARTH_RADIUS;
            }

            return cDist * 1000;
        }

        /// <summary>
        /// 替换两数
        /// </summary>
        /// <param name="item1"></param>
        /// <param name="item2"></param>
        public static void Swap<T>(ref T item1, ref T item2)
        {
            var itm = item1;
            item1 = item2;
            item2 = itm;
        }

        public static double RotateDegree(double startX, double StartY, double endX, double endY)
        {
            double ret = 0;
            double la = Math.Sqrt((endX - startX) * (endX - startX) + (endY - StartY) * (endY - StartY));

            // A zero-length line returns 0 rather than dividing by zero.
            if (la == 0)
                return ret;

            // A leftward line lands in (-270,-90) and is shifted by 180, so a line and its reverse
            // give the same angle in [-90,90]; (0,0)→(-1,1) gives -225, then -45.
            if (startX > endX)
            {
                ret = -(Math.Asin((endY - StartY) / la) * 180 / Math.PI + 180);
            }
            else
            {
                ret = Math.Asin((endY - StartY) / la) * 180 / Math.PI;
            }

            if (ret < -90 && ret > -270)
                ret += 180;

            return ret;
        }

        public static DateTime TimestampToDateTime(Int64 timestamp)
        {
            // Timestamps are whole seconds since the Unix epoch at 10,000,000 ticks each, with no
            // time-zone conversion; 86400 gives one day after the epoch.
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0);
            long lTime = timestamp * 10000000L;
            TimeSpan toNow = new TimeSpan(lTime);
            DateTime targetDt = new DateTime(dt.Ticks + toNow.Ticks);
            return targetDt;
        }

        public static long DateTimeToTimestamp(DateTime dt)
        {
            DateTime dtStart = new DateTime(1970, 1, 1, 0, 0, 0);

            // Integer division drops sub-second ticks, truncating toward zero.
            long timeStamp = (dt.Ticks - dtStart.Ticks) / 10000000L;
            return timeStamp;
        }

    }
}
