/*
 * Describes an instrument by its type, its running state, its service and its tag manager.
 */
namespace Cylavel.Common
{
    public interface IInstrument
    {
        ICylavelService Service { get; }

        string      InstrumentType { get; }
        bool        IsRunning      { get; }
        ITagsManager Tags          { get; }
    }
}
