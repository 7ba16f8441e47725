/*
 * Exposes a wait box through a provider delegate that the application assigns.
 */
using System;

namespace Qualero.LineGene
{
    /// <summary>
    /// WaitBox助手类
    /// </summary>
    public static class WaitBoxHelper
    {
        private static Func<IWaitBox> _waitBoxProvider;

        public static Func<IWaitBox> WaitBoxProvider
        {
            get { return WaitBoxHelper._waitBoxProvider; }
            set { WaitBoxHelper._waitBoxProvider = value; }
        }

        public static IWaitBox WaitBox
        {
            get
            {
                // The provider runs on every read, so whether callers get the same instance
                // depends on the provider. Reading before a provider is set throws
                // NullReferenceException.
                return _waitBoxProvider();
            }
        }
    }
}
