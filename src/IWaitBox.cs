/*
 * Contract for running work under a wait dialog. The initializer or title sets up the dialog; the
 * running action can change its text and poll Canceled when cancelling is allowed.
 */
using System;

namespace Qualero.LineGene {
    public interface IWaitBox {
        void Process(Action<IWaitBoxProcessing> processer, Action<IWaitBoxInitializer> initializer);
        void Process(Action<IWaitBoxProcessing> processer, string title);
    }

    public interface IWaitBoxInitializer {
        string WaitTitle { get; set; }
        string WaitText { get; set; }
        bool CanCancel { get; set; }
    }

    public interface IWaitBoxProcessing {
        bool Canceled { get; }
        string WaitText { get; set; }
    }
}
