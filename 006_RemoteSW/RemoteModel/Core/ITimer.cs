/*
 * A repeating timer whose Tick reaches the thread that started it.
 */
using System;

namespace RemoteModel.Core
{
    public interface ITimer
    {
        event EventHandler Tick;

        /// <summary>
        /// Time between ticks in milliseconds.
        /// </summary>
        int Interval { get; set; }

        void Start();
        void Stop();
    }
}
