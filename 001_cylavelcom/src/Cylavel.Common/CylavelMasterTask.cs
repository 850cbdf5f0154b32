/*
 * Extends the task lifecycle with one extra entry point, TaskRunFirst.
 */
namespace Cylavel.Common
{
    public interface ICylavelMasterTask : ICylavelTask
    {
        void TaskRunFirst();
    }
}
