/*
 * Times a block of code when the Performance logger has debug output enabled. Start returns a
 * disposable unit, meant for a using statement, that logs a start line when created and the
 * elapsed seconds when disposed. With debug off, Start returns one shared unit that logs nothing.
 */
using System;

namespace Qualero.LineGene
{
    public class PerformanceUnit : IDisposable
    {
        internal static Qualero.LineGene.Commons.Log.ILogger Logger = Qualero.LineGene.Commons.Log.LogManager.Default.GetLogger( "Performance" );

        private readonly String key;
        private readonly Int32 startTickCount;

        public PerformanceUnit(object target, String method)
        {
            // With a null method or debug off, key stays null and Dispose logs nothing. The shared
            // empty unit depends on this.
            if (method != null && Logger.IsDebugEnabled)
            {
                // 利用对象的Hash值作为Key, 可能会有碰撞，但概率较小
                if (target == null)
                    key = method;
                else if (target is string)
                    key = string.Format( "{0}.{1}", target, method );
                else
                    key = string.Format( "{0}.{1}.{2}", target.GetType().FullName, target.GetHashCode(), method );

                startTickCount = Environment.TickCount;
                Logger.Debug(key + " start.");
            }
        }

        public void Dispose()
        {
            if (key != null)
            {
                // The elapsed time is the difference of millisecond tick counts divided by 1000;
                // for example, 1500 ticks is logged as 1.5.
                Logger.Debug( key + " end. elapsed seconds={0}", ( Environment.TickCount - startTickCount ) / 1000.0 );
            }
        }
    }

    /// <see cref="PerformanceUnit"/>
    public static class PerformanceHelper
    {
        //使用null会无意中影响程序的输出行为
        private static IDisposable NullUnit = new PerformanceUnit(null, null);

        public static IDisposable Start(Object target, String method)
        {
            if (PerformanceUnit.Logger.IsDebugEnabled)
                return new PerformanceUnit(target, method);
            else
                return PerformanceHelper.NullUnit;
        }
    }
}
