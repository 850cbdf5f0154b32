
/*
 * Bee Mobile data grid marked as an HMI control, with nothing added.
 */
namespace Cylavel.HMI.Controls
{
    public class HmiDatagrid : BeeMobile.DataGrid.DataGrid, IHmiControl
    {
    }
}
