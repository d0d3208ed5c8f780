/*
 * Holds a time value and a time lag as plain settable properties.
 */
using System;

namespace MotProtect.Model
{
    public class State
    {
        public DateTime TimePTime { get; set; }
        public TimeSpan TimeLag { get; set; }


        public State()
        {
        }
    }
}
