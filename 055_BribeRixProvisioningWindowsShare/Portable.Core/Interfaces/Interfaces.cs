using System.Collections.Generic;
using BribeRix.Provisioning.Portable.Core.Xml;

namespace BribeRix.Provisioning.Portable.Core.Interfaces
{
    /// <summary>
    /// A provisioning plugin: its editor, serializer, scripter and provisioner for one profile section.
    /// </summary>
    public interface IPlugin
    {
        IEditor GetEditor();
        ISerializer GetSerializer();
        IScripter GetScripter();
        IProvisioner GetProvisioner();
        PlatformType GetUserInterfacePlatformType();
        PlatformType GetTargetPlatformType();
        bool CanScript();
        bool CanProvision();
        string GetIcon();
        string GetDisplayName();
        string GetDescription();
        string GetVersion();
        string GetAssemblyName();
        object CreateEmptyProfile();
    }

    /// <summary>The editor control of a plugin.</summary>
    public interface IEditor
    {
        Result Load(object profile, Shared sharedData);
        IErrorReporter GetErrorReporter();
    }

    /// <summary>Tells the main UI whether an editor has fields needing attention.</summary>
    public interface IErrorReporter
    {
        bool HasUiErrors { get; }
    }

    /// <summary>Reads and writes a plugin's profile section.</summary>
    public interface ISerializer
    {
        Result<string> Serialize(object obj);
        Result<object> Deserialize(string xml);
    }

    /// <summary>Turns a plugin's profile section into script text.</summary>
    public interface IScripter
    {
        Result<string> Script(object profile, Shared shared);
    }

    /// <summary>A scripter with a step that runs after every plugin's main script.</summary>
    public interface IPostScripter
    {
        Result<string> PostScript(object profile, bool hasProvisioningErrorOccurred, bool silent);
    }

    /// <summary>Applies a plugin's profile section to this machine.</summary>
    public interface IProvisioner
    {
        Result Provision(object profile, Shared shared, bool hasProvisioningErrorOccurred, bool silent, IProgressProvider progressProvider);
    }

    /// <summary>A provisioner with a step that runs after every plugin has provisioned.</summary>
    public interface IPostProvisioner
    {
        Result PostProvision(object profile, bool hasProvisioningErrorOccurred, bool silent, IProgressProvider progressProvider);
    }

    /// <summary>A provisioner that asks the user before provisioning starts.</summary>
    public interface IProvisionConfirm
    {
        bool ConfirmProvisioning(object profile);
    }

    /// <summary>Receives the progress of a provisioning run.</summary>
    public interface IProgressProvider
    {
        bool RebootRequired { get; set; }
        bool WaitToEnd { get; set; }
        void AddSection(string name, string icon);
        void AddInfo(string message);
        void AddWarning(string message);
        void AddError(string message, string details);
        void AddProgress(long activityId, string activity, int percentComplete);
        bool Prompt(string question);
        int Prompt(string question, IDictionary<int, string> choices, int defaultChoice);
        void Done();
    }

    /// <summary>A profile class that copies itself.</summary>
    public interface IDeepCloneable<T>
    {
        T DeepClone();
    }
}
