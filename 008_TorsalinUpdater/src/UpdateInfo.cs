/*
 * Defines plain enums for manual update progress, the two object kinds (folder and file), and an
 * update's outcome, which includes a server-updating case.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace Torsalin.Updater
{
    public enum ManualUpdaterState
    {
        CheckUpdate,
        CheckUpdateFinish,
        LoadUpdateStarted,
        LoadUpdate,
        LoadUpdateFinish,
        Error
    }

    public enum ObjectTypes
    {
        Folder,
        File
    }

    public enum UpdateState
    {
        Succes,
        Error,
        ServerUpdating
    }
}
