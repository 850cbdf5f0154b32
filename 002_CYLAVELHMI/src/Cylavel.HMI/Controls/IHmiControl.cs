namespace Cylavel.HMI.Controls
{
    /// <summary>
    /// Marks the HMI's own controls (HmiPanel shows, hides and stacks only these).
    /// </summary>
    public interface IHmiControl
    {
    }
}
