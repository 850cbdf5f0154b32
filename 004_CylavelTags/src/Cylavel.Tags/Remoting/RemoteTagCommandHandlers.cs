/*
 * Implements both sides of tag remoting against a TagsManager. RemoteClientMessageHandlers applies
 * multicast messages from the master to the local tags. RemoteServerCommandHandlers answers
 * commands from remote clients by reading or changing the master's tags. An unknown tag id, or an
 * exception from registration or removal, is reported as false; GetSystemInfo is the only handler
 * that throws.
 */
using System;
using System.Collections.Generic;

namespace Cylavel.Tags.Remoting
{
	#region RemoteClientMessageHandlers sets tag data and registration state based on multicast messages

    internal class RemoteClientMessageHandlers : IMulticastTagCommandHandlers
    {
        TagsManager _tags;

        public RemoteClientMessageHandlers(TagsManager tags)
        {
            _tags = tags;
        }

        /// <summary>
        /// An id that isn't found, or resolves to something other than a Tag, returns false and the
        /// update is dropped.
        /// </summary>
        public bool Execute(UpdateValueMessage msg)
        {
            var tag = _tags.FindById(msg.Tag.Id) as Tag;
            if (tag != null)
            {
                tag.RemotingClientSetValue(msg.Tag.IsValueValid, msg.Tag.Value, msg.Tag.Timestamp);
                return true;
            }
            return false;
        }

        public bool Execute(UpdatePropertyMessage msg)
        {
            var tag = _tags.FindById(msg.TagID) as Tag;
            if (tag != null)
            {
                tag.RemotingClientSetProperty(msg.Property, msg.Value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Registration errors are caught and reported as false.
        /// </summary>
        public bool Execute(CreateTagMessage msg)
        {
            try
            {
                _tags.OnClientRegisterTag(msg.Tag);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool Execute(DeleteTagMessage msg)
        {
            try
            {
                _tags.OnClientRemoveTag(msg.TagID);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }

	#endregion

	#region RemoteServerCommandHandlers through which remote clients command tag actions and data on the server

    internal class RemoteServerCommandHandlers : ITagControlCommandHandlers
    {
        TagsManager _tags;

        public RemoteServerCommandHandlers(TagsManager tags)
        {
            _tags = tags;
        }

        /// <summary>
        /// Assigns the manager itself to the command instead of building a list of definitions.
        /// </summary>
        public bool Execute(GetAllTagDefinition cmd)
        {
	        cmd.Tags = _tags;
	        return true;
        }

        public bool Execute(GetTagDefinition cmd)
        {
	        cmd.Tag = _tags.FindById(cmd.TagId) as Tag;
	        if (cmd.Tag == null)
            {
		        return false;
	        }
	        return true;
        }

        /// <summary>
        /// Fills the caller's cmd.Tag in place from the live tag found by the id the caller
        /// supplied.
        /// </summary>
        public bool Execute(GetTagValue cmd)
        {
            var tag = _tags.FindById(cmd.Tag.Id) as Tag;
            if (tag == null)
            {
                return false;
            }
			cmd.Tag.IsValueValid	= tag.IsValueValid;
			cmd.Tag.Value			= tag.ValueStr;
			cmd.Tag.Timestamp		= tag.LastUpdated;
            return true;
		}

        public bool Execute(SetTagValue cmd)
        {
            var tag = _tags.FindById(cmd.Tag.Id) as Tag;
            if (tag == null)
            {
                return false;
            }

            tag.RemotingServerSetValue(cmd.Tag.IsValueValid, cmd.Tag.Value, cmd.Tag.Timestamp);
			return true;
        }

        /// <summary>
        /// Builds a list of every tag's value at call time. The foreach casts each item to Tag, so
        /// a non-Tag entry would throw InvalidCastException.
        /// </summary>
        public bool Execute(GetAllTagValues cmd)
        {
			var values = new List<TagValue>();

			foreach (Tag tag in _tags)
			{
                values.Add(new TagValue(tag.TagID, tag.IsValueValid, tag.ValueStr, tag.LastUpdated));
			}

			cmd.TagValues = values;
	        return true;
        }

        /// <summary>
        /// Throws instead of returning false, so this command gets no answer from this handler.
        /// </summary>
        public bool Execute(GetSystemInfo cmd)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The result of SetProperty is passed through, so a rejected property change returns
        /// false.
        /// </summary>
        public bool Execute(UpdateTagProperty cmd)
        {
            var tag = _tags.FindById(cmd.TagID) as Tag;
            if (tag == null)
            {
                return false;
            }

            return tag.SetProperty(cmd.Property, cmd.Value);
        }

        /// <summary>
        /// Server-side registration; any exception is reported as false.
        /// </summary>
        public bool Execute(CreateTag cmd)
        {
            try
            {
                _tags.OnMasterRegisterTag(cmd.Tag);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool Execute(DeleteTag cmd)
        {
            try
            {
                _tags.OnMasterRemoveTag(cmd.TagId);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }

	#endregion
}
