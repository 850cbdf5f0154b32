/*
 * Declares the contract for disposable, cloneable objects arranged in a parent/child tree. Each
 * object carries a name, a description, an object path, an image index, a logger and a dirty flag
 * for its children.
 */
using System;


namespace Cylavel.Common
{
    public interface IBaseObject : IDisposable, ICloneable
    {
        ILogger Logger { get; }


        IBaseObject Parent { get; set; }
        string      Name   { get; set; }
        string      Description { get; set; }

        int ChildCount { get; }

        string ObjectPath { get; }

        int ImageIndex { get; }

        bool ChildrenDirty { get; set; }


        void        SetInternalName(string name);
        IBaseObject GetChild(int index);
        /// <summary>
        /// AddChild accepts any object rather than an IBaseObject, and returns a bool to report
        /// whether the child was taken.
        /// </summary>
        bool        AddChild(object obj);
        string      GetObjectPath(Type type);

        void        ClearDirtyFlag();


        void Log(Cylavel.Common.Logger.TraceLevel severity, string message);
        void Log(Exception exp);

    }
}
