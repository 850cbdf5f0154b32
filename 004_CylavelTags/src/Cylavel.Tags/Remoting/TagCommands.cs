/*
 * Two handler contracts, each with one Execute overload per command or message type. A caller
 * reaches the right handler through overload resolution on the argument's static type, and every
 * overload returns a bool.
 */
namespace Cylavel.Tags.Remoting
{
    public interface ITagControlCommandHandlers
    {
        bool Execute(GetSystemInfo cmd);
        bool Execute(GetAllTagDefinition cmd);
        bool Execute(GetTagDefinition cmd);
        bool Execute(GetAllTagValues cmd);
        bool Execute(GetTagValue cmd);
        bool Execute(SetTagValue cmd);
        bool Execute(UpdateTagProperty cmd);
        bool Execute(CreateTag cmd);
        bool Execute(DeleteTag cmd);
    }

    /// <summary>
    /// The set of messages handled here is separate from the request commands above; each message
    /// type has its own overload.
    /// </summary>
    public interface IMulticastTagCommandHandlers
    {
        bool Execute(UpdateValueMessage msg);
        bool Execute(CreateTagMessage msg);
        bool Execute(DeleteTagMessage msg);
        bool Execute(UpdatePropertyMessage msg);
    }

}
