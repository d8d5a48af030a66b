/*
 * A ring of GPSPoints built on DrawLine, with the planar tests a closed ring needs: winding
 * direction, enclosed area and point-in-ring. All three read the inherited Points list and treat X
 * and Y as plain planar coordinates. IsCCW and IsPointWithin expect the ring to be closed, with
 * the last point repeating the first.
 */
namespace Data.Gis.Model.BaseObject
{
    public class DrawLinearRing : DrawLine
    {
        #region Constructors

        /// <summary>
        /// Both point-list constructors give the ring a fresh GUID string as its ID.
        /// </summary>
        public DrawLinearRing(Model.Utility.TypedCollection<GPSPoint> points)
            : base(System.Guid.NewGuid().ToString(),points)
        {

        }
        public DrawLinearRing(System.Collections.Generic.IEnumerable<GPSPoint> points)
            : base(System.Guid.NewGuid().ToString(), points)
        {

        }

        public DrawLinearRing(string ID) : base(ID) { }
        public DrawLinearRing(string ID, Model.Utility.TypedCollection<GPSPoint> points) : base(ID,points)
        { }
        public DrawLinearRing() { }
        #endregion
            #region Methods

        #region Used Mili

        /// <summary>
        /// Copies each point through GPSPoint.Clone into a ring made by the parameterless
        /// constructor; this ring's ID is not passed on.
        /// </summary>
        public DrawLinearRing Clone()
        {
            var dr = new DrawLinearRing();
            for (var i = 0; i < Points.Count; i++)
            {
                dr.Points.Add(Points[i].Clone());
            }
            return dr;
        }
        /// <summary>
        /// Определяет направление линейного кольца против часовой, либо по часовой стрелке
        /// </summary>
        /// <returns>true - против часовой стрелки</returns>
        public bool IsCCW()
        {
            // With fewer than four points there is no closed ring with three distinct corners, so
            // the answer is false.
            if (Points.Count < 4) return false;
            var topPonit = Points[0];

            int topPointIndex = 0;

            // Finds the highest point by Y; the strict comparison keeps the first of several equal
            // maxima.
            for (var j = 1; j < Points.Count; j++)
            {
                var p =  Points[j];
                if (p.Y > topPonit.Y)
                {
                    topPonit = Points[j];
                    topPointIndex = j;
                }
            }

            // Index Count-1 repeats point 0, so when the top is point 0 its previous neighbour is
            // Count-2, and when the top is the last point its next neighbour is index 1.
            var prevPoint = topPointIndex - 1;
            if (prevPoint < 0)
                prevPoint = Points.Count - 2;

            var nextPoint = topPointIndex + 1;
            if (nextPoint >= Points.Count)
                nextPoint = 1;

            var prevPnt = Points[prevPoint];
            var nextPnt = Points[nextPoint];

            double dx1 = (prevPnt.X -  topPonit.X);
            double dy1 = (prevPnt.Y -  topPonit.Y);
            double dx2 = (nextPnt.X -  topPonit.X);
            double dy2 = (nextPnt.Y -  topPonit.Y);

            // Z component of the cross product of the two edge vectors leaving the top vertex.
            // Example: top (0,1), prev (-1,0), next (1,0) gives dx1=-1, dy1=-1, dx2=1, dy2=-1, so
            // z = -1 - 1 = -2 and the result is false.
            double zcrossproduct = dx2 * dy1 - dy2 * dx1;

            // Collinear neighbours fall back to X: a previous point to the right of the next one
            // counts as counter-clockwise.
            if (zcrossproduct == 0.0)
            {
                return prevPnt.X > nextPnt.X;
            }
            return zcrossproduct > 0.0;
        }

        public double Area
        {
            get
            {
                // Adds the signed areas of triangles fanned from point 0 over each consecutive
                // pair. Example: unit square (0,0),(1,0),(1,1),(0,1) gives 1 + 1 = 2, so the area
                // is 1.
                if (Points.Count < 3) return 0;
                double sum = 0;
                double x1 = Points[0].X;
                double y1 = Points[0].Y;
                for (int i = 1; i < Points.Count - 1; i++)
                {
                    var x12 = Points[i].X;
                    var y12 = Points[i].Y;
                    var x2 = Points[i+1].X;
                    var y2 = Points[i+1].Y;
                    sum += (x1 * y12 - y1 * x12) + (y1 * x2 - x1 * y2) + (x12 * y2 - x2 * y12);
                }
                return System.Math.Abs(-sum / 2.0);
            }
        }

        public bool IsPointWithin(Model.GeoObject.Geometries.Point p)
        {
            
            // Even-odd ray casting: every edge crossed to the right of p by the horizontal line
            // through p flips c. The half-open Y test counts a vertex on that line once and skips
            // horizontal edges, so the division never has a zero denominator.
            bool c = false;
            for (int i = 0; i + 1 < Points.Count; i++)
            {
                int j = i + 1;
                if ((Points[i].Y <= p.Y && p.Y < Points[j].Y) ||
                    (Points[j].Y <= p.Y && p.Y < Points[i].Y))
                    if (p.X < (Points[j].X - Points[i].X) * (p.Y - Points[i].Y) / (Points[j].Y - Points[i].Y) + Points[i].X)
                        c = !c;
            }
            return c;
        }

        #endregion


        #endregion
    }
}
