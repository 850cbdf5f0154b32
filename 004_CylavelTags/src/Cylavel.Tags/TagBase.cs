using Cylavel.Common;

namespace Cylavel.Tags
{
    /// Maps IOPoint to a TagBool. The tag value is affected by hardware properties,
    /// it does not affect the hardware. More precisely, read will be done (on the ReadImmediate method),
    /// Set value does nothing.
    public interface IIOPointDigitalInput
    {
        bool ReadImmediate();
    }

    /// Maps IOPoint to a TagBool. The tag value will affect the hardware properties,
    /// i.e. setting digital value will cause an output writing (using WriteImmediate method),
    /// read value should do the read immediate.
    public interface IIOPointDigitalOutput
    {
        bool WriteImmediate();
    }

    /// The read value from an input IOPoint. 
    /// This value is a double..
    /// <remarks>Usually this type of IO is used for strain gauge inputs.</remarks>
    public interface IIOPointAnalogInput
    {
        double ReadImmediate();
    }

    /// <summary>
    /// The analog write returns only a bool, whereas IIOPointAnalogInput returns the double that
    /// was read.
    /// </summary>
    public interface IIOPointAnalogOutput
    {
        bool WriteValueImmediate();
    }
}
