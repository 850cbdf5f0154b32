/*
 * Binds a named group of tags from an ITagsManager to typed properties so callers can read and
 * write them directly. The constructor stores only the manager and Name, and properties stay null
 * until Load is called. Each lookup name is built by MFC.TagName from Name plus a fixed suffix.
 * Load either fills the properties or, if any lookup throws, clears them all, so a null property
 * tells a caller the group did not load.
 */
using Cylavel.Common;

namespace Cylavel.Tags.MFC
{
    public class TagMFC
    {
        #region Constructors

        public TagMFC(ITagsManager tags, string name)
        {
            Tags = tags;
            Name = name;
        }

        #endregion

        public ITagsManager Tags { get; private set; }
        public string Name { get; private set; }

        public TagDouble TargetFlow { get; private set; }
        public TagDouble ActualFlow { get; private set; }
        public TagDouble FlowRange { get; private set; }
        public TagDouble Slope { get; private set; }
        public TagDouble Offset { get; private set; }
        public TagDouble SensorOffset { get; private set; }
        public TagDouble Drive { get; private set; }
        public TagBool CfgScreenActive { get; private set; }
        public TagDouble CfgDrive { get; private set; }
        public TagBool CfgDriveEnable { get; private set; }

        public TagListDouble DriveTable { get; private set; }
        public TagListDouble FlowTable { get; private set; }

        public TagMFC Load()
        {
            // One try covers every lookup, so a failure part-way discards tags already found
            // rather than leaving a partly bound object.
            try
            {
                TargetFlow = Tags.FindByName<TagDouble>( MFC.TagName(Name, "_TARGET_FLOW")); 
                ActualFlow = Tags.FindByName<TagDouble>( MFC.TagName(Name, "_ACTUAL_FLOW")); 
                FlowRange = Tags.FindByName<TagDouble>( MFC.TagName(Name, "_FLOW_RANGE"));
                Slope = Tags.FindByName<TagDouble>( MFC.TagName(Name, "_SLOPE"));
                Offset = Tags.FindByName<TagDouble>( MFC.TagName(Name, "_OFFSET"));
                SensorOffset = Tags.FindByName<TagDouble>( MFC.TagName(Name, "_SENSOR_OFFSET"));
                Drive = Tags.FindByName<TagDouble>( MFC.TagName(Name, "_DRIVE"));
                CfgDrive = Tags.FindByName<TagDouble>( MFC.TagName(Name, "_CFG_DRIVE"));
                // The screen-active tag is optional. When it does not exist, the property is left
                // unassigned instead of letting FindByName fail the whole load.
                if ( Tags.TagExists(MFC.TagName(Name, "_CFG_SCREEN_ACTIVE") ) )
                {
                    CfgScreenActive = Tags.FindByName<TagBool>( MFC.TagName(Name, "_CFG_SCREEN_ACTIVE"));
                }
                CfgDriveEnable = Tags.FindByName<TagBool>( MFC.TagName(Name, "_CFG_DRIVE_ENABLE"));


                DriveTable = Tags.FindByName<TagListDouble>( MFC.TagName(Name, "_DRIVE_TABLE"));
                FlowTable = Tags.FindByName<TagListDouble>( MFC.TagName(Name, "_FLOW_TABLE"));
            }
            catch
            {
                // Clears every property, including ones assigned before the failing lookup.
                TargetFlow = null;
                ActualFlow = null;
                FlowRange = null;
                Slope = null;
                Offset = null;
                Drive = null;
                CfgDrive = null;
                CfgDriveEnable = null;
                CfgScreenActive = null;
                SensorOffset = null;
                DriveTable = null;
                FlowTable = null;
            }

            // Returns this so construction and loading can be chained, e.g. new TagMFC(tags,
            // name).Load().
            return this;
        }
    }
}
