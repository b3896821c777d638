/*
 * Stores a list of points as a path and turns a distance travelled along it into a position. The
 * points live in _points, and distanceAlongPath holds the running straight-line distance to each
 * point. Setup builds that table in full, and the add, remove and indexer members rebuild it from
 * the changed index onward. A position lookup wraps or clamps the distance, finds the segment
 * through getIndex and the fraction mu along it, then blends that segment's end points linearly or
 * as a Catmull-Rom curve, each with an optional smoothstep easing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATEC.APB.Game.Action
{
    [Serializable]
    public class PathController : ICollection<Vector3>, IList<Vector3>
    {
        /// <summary>
        /// Linear and Curved use mu as it is; the Smooth variants ease mu so that motion slows into
        /// and out of each point.
        /// </summary>
        public enum PathInterpolator { Linear, LinearSmooth, Curved, CurvedSmooth }

        [SerializeField]
        private PathInterpolator _interpolationType;
        [SerializeField]
        private bool _ClosedLoop;
        [SerializeField]
        private bool DynamicPath;
        [SerializeField]
        private List<Vector3> _points;
        //PRIVATE VARIABLES
        private List<float> distanceAlongPath;
        /// <summary>
        /// Segment index last found by the neighbor search in getIndex; the next lookup tries it
        /// and its two neighbors first, so a distance that moves a little between calls skips the
        /// binary search. Without SerializeField, Unity leaves this field and the distance table
        /// out of the saved data, so the table is rebuilt by Setup, as Path does in OnEnable.
        /// </summary>
        private int _lastIndex;


        //CONSTRUCTORS
        public PathController()
        {
            _interpolationType = PathInterpolator.Linear;
            _ClosedLoop = false;
            DynamicPath = false;

            _points = new List<Vector3>(); 
            distanceAlongPath = new List<float>();
            _lastIndex = 0;
        }

        /// <summary>
        /// Keeps the caller's list itself rather than a copy, so changes made later through that
        /// list bypass the table until Setup runs again.
        /// </summary>
        public PathController(List<Vector3> pathList)
        {
            _interpolationType = PathInterpolator.Linear;
            _ClosedLoop = false;
            DynamicPath = false;

            _points = pathList;
            distanceAlongPath = new List<float>();
            _lastIndex = 0;
            Setup();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        //PROPERTIES
        public PathInterpolator interpolationType { get { return _interpolationType; } set { _interpolationType = value; } }
        public bool Continuous { get { return _ClosedLoop; } set { _ClosedLoop = value;  } }
        /// <summary>
        /// Counts the closing return to point 0 as an extra point on a closed loop; indexSearch
        /// uses this as its upper bound.
        /// </summary>
        public int PointCount { get
            {
                if (_ClosedLoop)
                    return Count + 1;
                return Count;
            } }
        /// <summary>
        /// The table always ends with the closing segment's entry, so an open path stops one entry
        /// short of it. Points (0,0,0), (3,0,0) and (3,4,0) give a table of 0, 3, 7, 12: an open
        /// length of 7 and a closed one of 12. Fewer than two points give 0.
        /// </summary>
        public float PathLength { get
            {
                if (_points.Count > 1)
                {
                    if (_ClosedLoop)
                        return distanceAlongPath[_points.Count];
                    return distanceAlongPath[_points.Count - 1];
                }
                return 0;
            }
        }
        public int lastIndex { get { return _lastIndex; } }
        
        /***********************FUNCTIONS**************************/
        /***/
        //sets up the path for use, should be called after changes to points list
        public bool Setup()
        {
            // Rebuilds the whole table from point 0; with a start of 0 the old table is never
            // read.
            distanceAlongPath = calculateDistanceList();
            return false;
        }
        /***/
        // CALCULATE THE DISTANCE LIST
        public List<float> calculateDistanceList()
        {
            return calculateDistanceList(0);
        }
        public List<float> calculateDistanceList(int start)
        {
            return calculateDistanceList(start, _points.Count);
        }
        /// <summary>
        /// A partial rebuild continues from the distance already stored just before start.
        /// </summary>
        public List<float> calculateDistanceList(int start, int stop)
        {
            // The distance at start is the stored entry before it plus the straight step from
            // point start-1 to point start: continuing 0, 3, 7, 12 from start 2 gives 3 + 4 = 7.
            // When the table has no entry before start, the list begins again from 0.
            if (start > 0 && distanceAlongPath.Count >= start)
                return calculateDistanceList(start, stop, distanceAlongPath[start - 1] + Vector3.Distance(_points[start % _points.Count], _points[(start - 1) % _points.Count]));
            else
                return calculateDistanceList(start,stop, 0);
        }
        /// <summary>
        /// Returns one entry for each point from start through stop, the first being offsetDist.
        /// Indexes are reduced modulo the point count, so the step to index Count is the closing
        /// segment from the last point back to point 0. With fewer than two points the list is
        /// empty.
        /// </summary>
        public List<float> calculateDistanceList(int start, int stop, float offsetDist)
        {
            List<float> result = new List<float>();
            if (_points.Count <= 1)
                return result;
            result.Add(offsetDist);

            for (int i = start + 1; i <= stop; i++)
            {
                Vector3 pi = _points[i % _points.Count];
                Vector3 pim1 = _points[(i - 1) % _points.Count];
                offsetDist += Vector3.Distance(pi, pim1);
                result.Add(offsetDist);
            }
            return result;
        }
        /***/
        //ADD METHODS
        public void addPoint(Vector3 location)
        {
            addPoint(location, _points.Count);
        }
        /// <summary>
        /// Accepts any index from 0 to Count, where Count appends at the end; any other index is
        /// ignored.
        /// </summary>
        public void addPoint(Vector3 location, int index)
        {
            int pointCount = _points.Count + 1;
            if (index >= 0 && index < pointCount)
            {
                _points.Insert(index, location);
                // Entries before index stay valid because no earlier point moved. The rest are cut
                // and rebuilt from index, which after the cut equals the table's count. If the
                // table is shorter than index, nothing is cut and the rebuild starts at the
                // table's end.
                int i = distanceAlongPath.Count - index;
                if (i >= 0)
                    distanceAlongPath.RemoveRange(index, i);
                distanceAlongPath.AddRange(calculateDistanceList(distanceAlongPath.Count));
            }
        }
        public void removePoint(int index)
        {
            int pointCount = _points.Count;
            if (index >= 0 && index < pointCount)
            {
                _points.RemoveAt(index);
                // Discards the table entries from the removed index onward, then recomputes them.
                int i = distanceAlongPath.Count - index;
                if(i >= 0)
                    distanceAlongPath.RemoveRange(index, i);
                // After the cut the table ends just before index, so the rebuild continues from
                // the entry before it. Removing the last of three points from 0, 3, 7, 12 leaves
                // 0, 3 and adds 3 plus the closing step of 3 back to point 0, giving 0, 3, 6.
                distanceAlongPath.AddRange(calculateDistanceList(index));
            }
        }
        /***/
        //SEARCH METHODS
        public int getIndex(float dist)
        {
            //attempt to search for closest neighbors of last search index
            int found = nearestNeighbor(dist, _lastIndex);
            // A found index k is the segment ending at point k, with table[k-1] <= dist <
            // table[k]. Only the neighbor search updates _lastIndex; an index from indexSearch is
            // returned without being cached, and -1 means neither search matched.
            if (found != -1)
            {
                _lastIndex = found;
                return found;
            }
            //use the more expensive search if the other one fails
            found = indexSearch(dist);
            return found;
        }
        private bool distanceIndexValid(int index)
        {
            if (index >= 0 && index < distanceAlongPath.Count)
                return true;
            return false;
        }
        /// <summary>
        /// Tries the given index, then the next, then the previous, which covers a distance that
        /// stays in its segment or crosses one point either way; returns -1 when none fits.
        /// </summary>
        public int nearestNeighbor(float dist, int index)
        {
            if (checkIndex(dist, index))
                return index;
            if (checkIndex(dist, index + 1))
                return index + 1;
            if (checkIndex(dist, index - 1))
                return index - 1;
            return -1;
        }
        /// <summary>
        /// True when table[index-1] &lt;= val &lt; table[index]. An index outside the table is
        /// refused.
        /// </summary>
        private bool checkIndex(float val, int index)
        {
            // Index 0 has no lower bound, so it accepts only distances below the first entry, 0. A
            // zero-length segment, made by two equal points in a row, is never accepted, because
            // no value is both at least and below the same entry.
            if (!distanceIndexValid(index) || val >= distanceAlongPath[index])
                return false;
            if (distanceIndexValid(index - 1))
            {
                if (val < distanceAlongPath[index-1])
                    return false;
            }
            return true;
        }
        public int indexSearch(float dist)
        {
            // Rejects negative distances and distances beyond the table's last entry before
            // searching.
            if (dist < 0 || dist > distanceAlongPath[distanceAlongPath.Count - 1])
                return -1;
            dist = Mathf.Abs(dist);
            if (_points.Count > 1)
            {
                int lo = 0;
                int hi = 1;
                int mid = PointCount / 2;
                int end = PointCount - 1;
                
                if (dist > PathLength)
                    dist = dist % PathLength;

                // Halves the range from hi to end over the table. Unlike checkIndex, a segment's
                // upper bound is inclusive here, so a distance lying exactly on a point returns
                // the segment ending there. With 0, 3, 7, 12 on an open path, dist 5 first tests
                // mid 1, where 5 > 3 moves hi to 2, then tests mid 2, where 3 <= 5 <= 7 returns 2.
                while(hi <= end)
                {
                    if (dist > distanceAlongPath[mid])
                    {
                        hi = mid + 1;
                    }else if (dist >= distanceAlongPath[mid - 1] && dist <= distanceAlongPath[mid])
                    {
                        return mid;
                    }
                    else
                    {
                        end = mid - 1;
                    }
                    mid = (hi + end) / 2;
                }
                
            }
            return -1;
        }
        /***/
        //OTHER FUNCTIONS
        public float getMu(float dist)
        {
            int index = getIndex(dist);
            return getMu(dist, index);
        }
        /// <summary>
        /// Fraction of the way along segment index, from 0 at point index-1 to 1 at point index:
        /// dist 5 in segment 2 of 0, 3, 7, 12 gives (5 - 3) / (7 - 3) = 0.5. Index must be at least
        /// 1, since entry index-1 is read.
        /// </summary>
        public float getMu(float dist, int index)
        {
            float dist_prior = distanceAlongPath[index] - distanceAlongPath[index - 1]; //distance between prior point and current point
            float dist_current = dist - distanceAlongPath[index - 1]; //current travel along path
            float mu = dist_current / dist_prior;
            return mu;
        }
        /// <summary>
        /// For the segment ending at point index, N2, N1, P1 and P2 are points index-2, index-1,
        /// index and index+1: the two segment ends plus one more point on each side.
        /// </summary>
        public Vector3 getN1(int index)
        {
            return getP1(index - 1);
        }
        public Vector3 getN2(int index)
        {
            return getP1(index - 2);
        }
        public Vector3 getP1(int index)
        {
            // A closed loop wraps any index with mod, so -1 is the last point. An open path clamps
            // to its first or last point, which repeats an end point as the outer neighbor of each
            // end segment.
            if (_ClosedLoop)
            {
                return _points[mod(index, _points.Count)];
            }
            if (index < 0)
            {
                return _points[0];
            }
            if (index >= _points.Count)
            {
                return _points[_points.Count - 1];
            }
            return _points[index];
        }
        public Vector3 getP2(int index)
        {
            return getP1(index + 1);
        }
        /// <summary>
        /// getA0, getA1 and getA2, with getN1 as the constant term, are the coefficients of a
        /// Catmull-Rom cubic through N2, N1, P1 and P2, evaluated as a0 times mu cubed plus a1
        /// times mu squared plus a2 times mu plus a3. The four sum to P1, so mu 1 lands on point
        /// index and mu 0 lands on N1.
        /// </summary>
        public Vector3 getA0(int index)
        {
            Vector3 Pmin2 = getN2(index);
            Vector3 Pmin1 = getN1(index);
            Vector3 P = getP1(index);
            Vector3 Pplus1 = getP2(index);
            return new Vector3(
                (-0.5f) * Pmin2.x + (1.5f) * Pmin1.x + (-1.5f) * P.x + (0.5f) * Pplus1.x,
                (-0.5f) * Pmin2.y + (1.5f) * Pmin1.y + (-1.5f) * P.y + (0.5f) * Pplus1.y,
                (-0.5f) * Pmin2.z + (1.5f) * Pmin1.z + (-1.5f) * P.z + (0.5f) * Pplus1.z
                );
        }
        public Vector3 getA1(int index)
        {
            Vector3 Pmin2 = getN2(index);
            Vector3 Pmin1 = getN1(index);
            Vector3 P = getP1(index);
            Vector3 Pplus1 = getP2(index);
            return new Vector3(
                (Pmin2.x) +((-2.5f) * Pmin1.x) + ((2) * P.x) + (-0.5f * Pplus1.x),
                (Pmin2.y) +((-2.5f) * Pmin1.y) + ((2) * P.y) + (-0.5f * Pplus1.y),
                (Pmin2.z) +((-2.5f) * Pmin1.z) + ((2) * P.z) + (-0.5f * Pplus1.z)
                );
        }
        public Vector3 getA2(int index)
        {
            Vector3 Pmin2 = getN2(index);
            Vector3 P = getP1(index);
            return new Vector3(
                (-0.5f) * Pmin2.x + (0.5f) * P.x,
                (-0.5f) * Pmin2.y + (0.5f) * P.y,
                (-0.5f) * Pmin2.z + (0.5f) * P.z
                );
        }
         /***/
        //INTERPOLATION FUNCTIONS
        public Vector3 InterpolatePosition(float dist)
        {
            return InterpolatePosition(dist, _interpolationType);
        }
        public Vector3 InterpolatePosition(float dist, PathInterpolator pathType)
        {
            // A distance past either end, such as a looping object's, wraps around a closed loop
            // and stops at the end points of an open path, as getP1 does with indexes.
            if (_ClosedLoop)
            {
                // A closed length of 12 maps 25 to 1, and maps -1, whose remainder stays -1, to
                // 11.
                dist %= PathLength;
                if (dist < 0)
                    dist += PathLength;
            }
            else
                dist = Mathf.Clamp(dist, 0, PathLength);
            // Needs at least two points and a built table, since every branch looks up table
            // entries around the found index.
            switch (pathType)
            {
                case (PathInterpolator.Linear):
                    return InterpolateLinear(dist);
                case (PathInterpolator.LinearSmooth):
                    return InterpolateLinearSmooth(dist);
                case (PathInterpolator.Curved):
                    return InterpolateCatmullRom(dist);
                case (PathInterpolator.CurvedSmooth):
                    return InterpolateCatmullRomSmooth(dist);
                default:
                    //notfound type, this should never happen, break
                    return Vector3.zero;
            }
        }
        /// <summary>
        /// Difference between the positions at two distances, each wrapped or clamped first. This
        /// overload also writes both positions to the standard console, which the overload taking a
        /// pathType does not.
        /// </summary>
        public Vector3 DeltaPosition(float lastDist, float currentDist)
        {
            Vector3 lastPosition = InterpolatePosition(lastDist, _interpolationType);
            Vector3 currentPosition = InterpolatePosition(currentDist, _interpolationType);
            Console.WriteLine("Delta output: ");
            Console.WriteLine(lastPosition);
            Console.WriteLine(currentPosition);

            return currentPosition - lastPosition;
        }
        public Vector3 DeltaPosition(float lastDist, float currentDist, PathInterpolator pathType)
        {
            Vector3 lastPosition = InterpolatePosition(lastDist, pathType);
            Vector3 currentPosition = InterpolatePosition(currentDist, pathType);
            return currentPosition - lastPosition;
        }
        /// <summary>
        /// Blends from point index-1 at mu 0 to point index at mu 1; mu 0.5 gives their midpoint.
        /// </summary>
        public Vector3 InterpolateLinear(float dist)
        {
            //using the mu value:
            int index = getIndex(dist);  
            float mu = getMu(dist, index);
            Vector3 p1 = getN1(index);
            Vector3 p2 = getP1(index);

            return new Vector3(
                (p1.x * (1 - mu) + p2.x * (mu)),
                (p1.y * (1 - mu) + p2.y * (mu)),
                (p1.z * (1 - mu) + p2.z * (mu))
                );
        }
        public Vector3 InterpolateLinearSmooth(float dist)
        {
            //using the mu value:
            int index = getIndex(dist);
            float mu = getMu(dist, index);
            Vector3 p1 = getN1(index);
            Vector3 p2 = getP1(index);
            //smooth the start/stop connection
            float smoothMu = -(mu * mu) * (mu - 1.5f) * 2;
            return new Vector3(
                (p1.x * (1 - smoothMu) + p2.x * (smoothMu)),
                (p1.y * (1 - smoothMu) + p2.y * (smoothMu)),
                (p1.z * (1 - smoothMu) + p2.z * (smoothMu))
                );
        }
        /// <summary>
        /// mu comes from straight-line distances, so in the curved modes dist measures the chords
        /// between points rather than the length of the curve itself.
        /// </summary>
        public Vector3 InterpolateCatmullRom(float dist)
        {
            int index = getIndex(dist);
            float mu = getMu(dist, index);
            float mu2 = mu * mu;

            Vector3 A0 = getA0(index);
            Vector3 A1 = getA1(index);
            Vector3 A2 = getA2(index);
            Vector3 A3 = getN1(index);

            return new Vector3(
                (A0.x * (mu * mu2) + A1.x * (mu2) + A2.x * (mu) + A3.x),
                (A0.y * (mu * mu2) + A1.y * (mu2) + A2.y * (mu) + A3.y),
                (A0.z * (mu * mu2) + A1.z * (mu2) + A2.z * (mu) + A3.z)
                );
        }
        public Vector3 InterpolateCatmullRomSmooth(float dist)
        {
            int index = getIndex(dist);
            float mu = getMu(dist, index);
            //Smooth out the GC
            float mu2i = -(mu * mu) * (mu - 1.5f) * 2;
            mu = mu2i;
            mu2i = mu * mu;

            Vector3 A0 = getA0(index);
            Vector3 A1 = getA1(index);
            Vector3 A2 = getA2(index);
            Vector3 A3 = getN1(index);

            return new Vector3(
                (A0.x * (mu * mu2i) + A1.x * (mu2i) + A2.x * (mu) + A3.x),
                (A0.y * (mu * mu2i) + A1.y * (mu2i) + A2.y * (mu) + A3.y),
                (A0.z * (mu * mu2i) + A1.z * (mu2i) + A2.z * (mu) + A3.z)
                );
        }
        /***/
        /**The following section is an implementation of the ICollection/IList Interfaces**/
        /***/
        //implements ICollection
        public void Add(Vector3 item)
        {
            addPoint(item);
        }
        public void Clear()
        {
            // Empties both lists together so the table stays in step with the points. _lastIndex
            // is kept, but checkIndex tests every index against the table, so a stale value simply
            // fails to match.
            _points.Clear();
            distanceAlongPath.Clear();
        }
        public bool Contains(Vector3 item)
        {
            return _points.Contains(item);
        }
        public void CopyTo(Vector3[] array, int arrayIndex)
        {
            _points.CopyTo(array, arrayIndex);
        }
        public int Count { get { return _points.Count; } }
        public bool IsReadOnly { get { return false; } }
        /// <summary>
        /// Removes only the first matching point, and goes through removePoint so the table is
        /// rebuilt.
        /// </summary>
        public bool Remove(Vector3 item)
        {
            int index = _points.IndexOf(item);
            if (index >= 0)
            {
                removePoint(index);
                return true;
            }else
                return false;
        }
        //end implement of ICollection
        //implements IEnumerable
        public IEnumerator<Vector3> GetEnumerator()
        {
            return _points.GetEnumerator();
        }
        //end implementation of IEnumerable
        //implements IList
        public int IndexOf(Vector3 item)
        {
            return _points.IndexOf(item);
        }
        public void Insert(int index, Vector3 item)
        {
            addPoint(item, index);
        }
        public void RemoveAt(int index)
        {
            removePoint(index);
        }

        public Vector3 this[int index]
        {
            get
            {
                return _points[index];
            }
            set
            {
                _points[index] = value;
                // Cuts and rebuilds the table from the changed index; Setup then rebuilds the
                // whole table again, so the final table matches a full rebuild.
                int resultSize = distanceAlongPath.Count - index;
                if (resultSize >= 0)
                    distanceAlongPath.RemoveRange(index, resultSize);
                distanceAlongPath.AddRange(calculateDistanceList(distanceAlongPath.Count));
                Setup();
            }
        }
        /***/
        private int mod(int x, int m)
        {
            // Unlike %, this is never negative for a positive m: mod(-1, 4) is 3, where -1 % 4 is
            // -1.
            int r = x % m;
            return r < 0 ? r + m : r;
        }

    }
}
