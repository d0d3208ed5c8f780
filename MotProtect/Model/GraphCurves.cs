/*
 * Holds three parallel lists for plotting: RMS current values, cos phi values and arrival times.
 * Each list is preallocated to a capacity and trimmed from the front, so together they work as a
 * sliding window over recent samples.
 */
using System;
using System.Collections.Generic;

namespace MotProtect.Model
{
    /// <summary>
    /// Класс для графиков
    /// </summary>
    public class GraphCurves
    {
        #region Properties

        /// <summary>
        /// Действующие значение тока
        /// </summary>
        public List<double> IRMS
        {
            get;
            set;
        }

        /// <summary>
        /// Косинус фи
        /// </summary>
        public List<double> COSPHI
        {
            get;
            set;
        }

        /// <summary>
        /// Время прихода
        /// </summary>
        public List<DateTime> Time
        {
            get;
            set;
        }

        #endregion Properties

        #region Constructors 

        /// <summary>
        /// maxValues only sets the initial capacity. The lists can still grow past it until Remove
        /// trims them.
        /// </summary>
        public GraphCurves(int maxValues)
        {
            IRMS = new List<double>(maxValues);
            COSPHI = new List<double>(maxValues);
            Time = new List<DateTime>(maxValues);
        }

        #endregion Constructors

        #region Interface 

        public void Clear()
        {
            Time.Clear();
            IRMS.Clear();
            COSPHI.Clear();
        }

        /// <summary>
        /// Drops at most one oldest entry from each list that holds more than maxValues, so calling
        /// it once per appended sample keeps each list at maxValues. For example, with maxValues
        /// 100 and 101 items, index 0 is removed and 100 remain.
        /// </summary>
        public void Remove(int maxValues)
        {
            if (Time.Count > maxValues)
            {
                Time.RemoveAt(0);
            }

            if (IRMS.Count > maxValues)
            {
                IRMS.RemoveAt(0);
            }

            if (COSPHI.Count > maxValues)
            {
                COSPHI.RemoveAt(0);
            }
        }

        #endregion Interface
    }
}
