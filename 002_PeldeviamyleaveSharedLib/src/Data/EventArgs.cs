/*
 * Wraps one value of any type as standard event arguments, built by the constructor or by the
 * static From shortcut.
 */
using System;

namespace Peldevia.myleave.SharedLib.Data
{
    public class EventArgs<T> : System.EventArgs
    {
        public T Data
        {
            set;
            get;
        }

        public EventArgs(T data)
        {
            this.Data = data;
        }

        public static EventArgs<T> From(T data)
        {
            return new EventArgs<T>(data);
        }
    }

}
