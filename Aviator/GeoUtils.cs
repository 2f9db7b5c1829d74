/*
 * Great-circle helpers on a spherical earth: midPoint gives the midpoint of two points, and
 * distance gives the separation by the spherical law of cosines in statute miles, kilometres or
 * nautical miles. Both take and return degrees and convert to radians internally. The public and
 * private converter pairs do the same arithmetic.
 */
using System;
using Path = System.IO.Path;
using File = System.IO.File;

namespace Aviator
{
    public static class GeoUtils
    {
        public static void midPoint(double lat1, double lon1, double lat2, double lon2, out double lat3_OUT, out double lon3_OUT)
        {
            // dLon is taken from the degree values before lat1, lat2 and lon1 are overwritten with
            // radians; lon2 is needed only here.
            double dLon = ConvertToRadians(lon2 -lon1);
            lat1 = ConvertToRadians(lat1);
            lat2 = ConvertToRadians(lat2);
            lon1 = ConvertToRadians(lon1);

            double Bx = Math.Cos(lat2) * Math.Cos(dLon);
            double By = Math.Cos(lat2) * Math.Sin(dLon);
            double lat3 = Math.Atan2(Math.Sin(lat1) + Math.Sin(lat2), Math.Sqrt((Math.Cos(lat1) + Bx) * (Math.Cos(lat1) + Bx) + By * By));
            double lon3 = lon1 + Math.Atan2(By, Math.Cos(lat1) + Bx);

            lat3_OUT = ConvertRadiansToDegrees(lat3);
            lon3_OUT = ConvertRadiansToDegrees(lon3);
        }

        public static double ConvertToRadians(double angle)
        {
            return (Math.PI / 180) * angle;
        }

        public static double ConvertRadiansToDegrees(double radians)
        {
            return (180.0 / Math.PI) * radians;
        }


        public static double distance(double lat1, double lon1, double lat2, double lon2, char unit)
        {
            // Identical points return 0 at once, without reaching Acos.
            if ((lat1 == lat2) && (lon1 == lon2))
            {
                return 0;
            }
            else
            {
                double theta = lon1 - lon2;
                double dist = Math.Sin(deg2rad(lat1)) * Math.Sin(deg2rad(lat2)) + Math.Cos(deg2rad(lat1)) * Math.Cos(deg2rad(lat2)) * Math.Cos(deg2rad(theta));
                dist = Math.Acos(dist);
                dist = rad2deg(dist);
                // Arc in degrees times 60 nautical miles per degree times 1.1515 statute miles per
                // nautical mile: one degree of arc gives 69.09 statute miles, 111.19 with 'K' and
                // 60.0 with 'N'. Any other unit character returns statute miles.
                dist = dist * 60 * 1.1515;
                // statue miles to kilometers
                if (unit == 'K')
                {
                    dist = dist * 1.609344;
                }
                // statue miles to nautical miles
                else if (unit == 'N')
                {
                    dist = dist * 0.8684;
                }
                return (dist);
            }
        }

        private static double deg2rad(double deg)
        {
            return (deg * Math.PI / 180.0);
        }

        private static double rad2deg(double rad)
        {
            return (rad / Math.PI * 180.0);
        }

    }
}
