/*
 * Carries one read-only value of any type as event data.
 */
using System;

namespace Qualero.LineGene
{
    public class CustomEventArgs<T> : EventArgs
    {
        public readonly T Arg;
        public CustomEventArgs(T arg)
        {
            this.Arg = arg;
        }
    }
}
