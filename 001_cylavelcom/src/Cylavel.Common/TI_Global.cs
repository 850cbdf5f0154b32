/*
 * Declares the shared abstractions that tasks code against. These are void delegates taking zero
 * to seven arguments, a platform interface for hardware, memory, disk, time, culture, paths and
 * message queues, a service that bundles platform, logger and tags, and a task lifecycle.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using OpenNETCF.Net.NetworkInformation;
using System.Globalization;


namespace Cylavel.Common
{
    /// <summary>
    /// This name is shared with System.Windows.Forms.MethodInvoker. Code inside Cylavel.Common
    /// resolves to this one, because a namespace's own types win over types brought in by using
    /// directives.
    /// </summary>
    public delegate void MethodInvoker();

    /// <summary>
    /// These overloads differ only by arity, from one to seven type parameters, and all return
    /// void.
    /// </summary>
    public delegate void MethodInvoker<T>         (T t);
    public delegate void MethodInvoker<T,U>       (T t, U u);
    public delegate void MethodInvoker<T,U,V>     (T t, U u, V v);
    public delegate void MethodInvoker<T,U,V,W>   (T t, U u, V v, W w);
    public delegate void MethodInvoker<T,U,V,W,X> (T t, U u, V v, W w, X x);
    public delegate void MethodInvoker<T,U,V,W,X,Y> (T t, U u, V v, W w, X x, Y y);
    public delegate void MethodInvoker<T,U,V,W,X,Y,Z> (T t, U u, V v, W w, X x, Y y, Z z);


    public interface ICylavelPlatform
    {
        bool IsWinCE { get; }


        void        CalibrateTouchInput  ();
        INetworkInterface      GetNic                  ();
        string      GetPlatformInfo      ();
        uint        GetMemoryLoad        ();
        ulong       GetTotalPhysicalRam  ();
        ulong       GetFreePhysicalRam   ();
        ulong       GetTotalVirtualRam   ();
        ulong       GetFreeVirtualRam    ();
        /// <summary>
        /// The bool return reports success, and the three out parameters carry the byte counts.
        /// </summary>
        bool        GetDiskFreeSpace     (string directoryName, out ulong freeBytesAvailable, out ulong totalNumberOfBytes, out ulong totalNumberOfFreeBytes);
        /// <summary>
        /// isReadOnly sets the access of the new queue, which callers can then check through
        /// CanRead and CanWrite.
        /// </summary>
        IMessageQueue    CreateMessageQueue   (bool isReadOnly, string queueName);
        void        HideCaret            (Control ctl);

        /// <summary>
        /// The return type is object, so callers must cast it to whatever monitor type the
        /// implementation returns.
        /// </summary>
        object      USBDeviceMon         ();

        // System time
        bool             SetSystemDateTime(DateTime dtSet);
        /// <summary>
        /// SetLocalDateTime sits beside SetSystemDateTime, so callers choose whether a time is
        /// applied as local time or as system time.
        /// </summary>
        bool             SetLocalDateTime (DateTime dtSet);
        TimeZoneCommon   LocalTZInfo      ();
        bool             SetLocalTZ       (TimeZoneCommon tzi);
        /// <summary>
        /// TZList returns TimeZoneCommon values, the same type that LocalTZInfo returns and
        /// SetLocalTZ accepts.
        /// </summary>
        List<TimeZoneCommon> TZList();
        bool             GetAutoDST       ();
        bool             SetAutoDST       (bool enabled);

        // Culture
        void            SetSystemCulture    (CultureInfo culture);

        // Paths
        string           GetPathToHMIMenuXML   (string additionToBasePath);
        string           GetPathToLocalFolder  ();
        string           GetPathToLanguagesFolder();

        // Extraction
        void             ExtractZipFile       (string zipFileName, string targetDirectory);
    }


    /// <summary>
    /// Bundles the platform, logger and tag manager that each task receives in TaskLoad.
    /// </summary>
    public interface ICylavelService
    {
        ICylavelPlatform Platform { get; }
        ILogger       Logger   { get; }
        ITagsManager  Tags     { get; }
    }


    /// <summary>
    /// TaskLoad is the only method that receives the arguments and the service. An implementation
    /// must therefore keep them itself if TaskInitialize, TaskRun or TaskShutdown need them.
    /// </summary>
    public interface ICylavelTask
    {
        void TaskLoad      (string[] args, ICylavelService service);
        void TaskInitialize();
        void TaskRun       ();
        void TaskShutdown  ();
    }
}
