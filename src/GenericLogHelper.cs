/*
 * Exposes one static logger, created for this class and shared by any caller.
 */
using Qualero.LineGene.Commons.Log;

namespace Qualero.LineGene
{
    public class GenericLogHelper
    {
        public static ILogger Logger = LogManager.GetCurrentClassLogger();
      
    }
}
