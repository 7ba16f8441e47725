/*
 * Declares a fluent message builder that takes arguments, and a provider that returns messages by
 * name.
 */
using System;

namespace Qualero.LineGene {
    public interface ILocalizedMessageBuilder {
        ILocalizedMessageBuilder Arg(object argValue);
        ILocalizedMessageBuilder ArgName(string argName);
    }

    public interface ILocalizedMessageProvider {
        string GetMessage(string name);
    }
}
