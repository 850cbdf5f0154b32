using System;

namespace Cylavel.Tags.Remoting
{
    /// <summary>
    /// Base of the tag control commands. A request and its response each travel as a single
    /// text line: "Id|Request|payload" or "Id|Response|payload", the payload escaped so that
    /// it holds no line breaks.
    /// </summary>
    public abstract class TagControlCommand
    {
        /// <summary>
        /// Message direction.
        /// </summary>
        public enum MessageType { Request, Response }

        /// <summary>
        /// A parsed message line.
        /// </summary>
        public struct MessageInfo
        {
            public string Id;
            public MessageType Type;
            public string Data;
        }

        /// <summary>
        /// The id is the text before the first '|' of a message line, so it must be non-empty and
        /// hold no '|' to round-trip through ParseMessage.
        /// </summary>
        protected TagControlCommand(string id)
        {
            _id = id;
        }

        protected TagControlCommand(TagControlCommand rhs)
            : this(rhs._id) { }

        /// <summary>
        /// Name of the command.
        /// </summary>
        public string Id { get { return (_id); } }

        /// <summary>
        /// true for the null command object.
        /// </summary>
        public virtual bool IsNull { get { return (false); } }

        public abstract TagControlCommand Clone();

        public abstract bool Execute(ITagControlCommandHandlers handlers);

        protected virtual string EncodeRequest() { return (string.Empty); }

        protected virtual string EncodeResponse() { return (string.Empty); }

        protected virtual bool DecodeRequest(string data) { return (true); }

        protected virtual bool DecodeResponse(string data) { return (true); }

        /// <summary>
        /// Split a message line into its id, type and payload.
        /// </summary>
        /// <returns>false if the line is not a command message.</returns>
        public static bool ParseMessage(ref MessageInfo info, string line)
        {
            if (line == null)
            {
                return (false);
            }

            // A count of 3 splits only on the first two '|', so the payload may itself hold '|'.
            // For example, "GetTagValue|Request|a|b" gives the payload "a|b".
            string[] parts = line.Split(new char[] { '|' }, 3);
            // IsDefined with a string matches enum names exactly and case-sensitively, so
            // "request" is rejected.
            if (parts.Length != 3 || parts[0].Length == 0 || !Enum.IsDefined(typeof(MessageType), parts[1]))
            {
                return (false);
            }

            info.Id = parts[0];
            info.Type = (MessageType)Enum.Parse(typeof(MessageType), parts[1]);
            System.Text.StringBuilder data = new System.Text.StringBuilder();
            for (int i = 0; i < parts[2].Length; i++)
            {
                char c = parts[2][i];
                // A backslash followed by 'n' or 'r' becomes a line break, and any other escaped
                // character stands for itself, including a doubled backslash. A lone trailing
                // backslash is kept as is.
                if (c == '\\' && i + 1 < parts[2].Length)
                {
                    c = parts[2][++i];
                    c = (c == 'n') ? '\n' : (c == 'r') ? '\r' : c;
                }
                data.Append(c);
            }
            info.Data = data.ToString();
            return (true);
        }

        /// <summary>
        /// Build the message line of this command.
        /// </summary>
        public string EncodeMessage(MessageType type)
        {
            string data = (type == MessageType.Request) ? EncodeRequest() : EncodeResponse();
            // Backslashes must be escaped first, or the ones added for \r and \n would be doubled
            // again. A null payload is sent as empty.
            data = (data ?? string.Empty).Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
            return (_id + "|" + type + "|" + data);
        }

        /// <summary>
        /// Decode the payload of a parsed message into this command.
        /// </summary>
        public bool DecodeMessage(ref MessageInfo info, MessageType type)
        {
            // A line for another command or direction is refused without touching this command's
            // fields.
            if (info.Id != _id || info.Type != type)
            {
                return (false);
            }

            return ((type == MessageType.Request) ? DecodeRequest(info.Data) : DecodeResponse(info.Data));
        }

        private readonly string _id;
    }
}
