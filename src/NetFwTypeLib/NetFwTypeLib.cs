using System.Collections;
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
    // Summary:
    //     Represents the profile types that are available on the computer.
    [TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_PROFILE_TYPE_")]
    public enum NET_FW_PROFILE_TYPE_
    {
        // Summary:
        //     Domain profile. Applies when the computer is connected to a network that has
        //     a domain controller.
        NET_FW_PROFILE_DOMAIN = 0,
        //
        // Summary:
        //     Standard profile. Also known as the private profile. Applies when a computer
        //     is connected to a network that is not an Active Directory network.
        NET_FW_PROFILE_STANDARD = 1,
        //
        // Summary:
        //     The current profile type. This profile is the active firewall profile. For
        //     more information about current firewall profile, see the CurrentProfile property.
        NET_FW_PROFILE_CURRENT = 2,
        //
        // Summary:
        //     Maximum profile type.
        NET_FW_PROFILE_TYPE_MAX = 3
    }

    // Summary:
    //     Represents the top-level Windows Firewall settings object and is used to configure
    //     settings for all profiles.
    [Guid("F7898AF5-CAC4-4632-A2EC-DA06E5111AF2")]
    [ComImport]
    [TypeIdentifier]
    public interface INetFwMgr
    {
        // Summary:
        //     Gets a reference to the INetFwPolicy object used to manage firewall policies.
        INetFwPolicy LocalPolicy { [DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        get; }
        //
        // Summary:
        //     Gets the profile type for the highest precedence profile among the currently
        //     active profiles.
        NET_FW_PROFILE_TYPE_ CurrentProfileType { [DispId(2)]
        get; }
    }

    // Summary:
    //     Represents the top-level firewall object that grants access to the other firewall
    //     security settings.
    [Guid("D46D2478-9AC9-4008-9DC7-5563CE5536CC")]
    [ComImport]
    [TypeIdentifier]
    public interface INetFwPolicy
    {
        // Summary:
        //     Gets the profile that has the highest precedence among the currently enabled
        //     profiles.
        INetFwProfile CurrentProfile { [DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        get; }

        // Summary:
        //     Gets a specific Windows Firewall profile that is based on a profile type that
        //     is passed in.
        //
        // Parameters:
        //   profileType:
        //     The Windows Firewall profile to retrieve. Usually one of the following values:
        //     FW_PROFILE_DOMAIN, FW_PROFILE_STANDARD, and FW_PROFILE_TYPE_MAX values.
        //
        // Returns:
        //     The profile on the computer from a specific INetFwProfile object that is based
        //     on a profile type.
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        INetFwProfile GetProfileByType([In] NetFwTypeLib.NET_FW_PROFILE_TYPE_ profileType);
    }

    // Summary:
    //     Represents the firewall settings details that are related to a profile type.
    [Guid("174A0DDA-E9F9-449D-993B-21AB667CA456")]
    [ComImport]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwProfile
    {
        // Summary:
        //     Gets a collection that includes all of the firewall exclusions for authorized
        //     applications.
        INetFwAuthorizedApplications AuthorizedApplications { [DispId(10)]
        [return: MarshalAs(UnmanagedType.Interface)]
        get; }
    }

    // Summary:
    //     Grants authorization to a specific process that is running on a computer and that
    //     receives incoming traffic from a network in order to communicate.
    [Guid("B5E64FFA-C2C5-444E-A301-FB5E00018050")]
    [ComImport]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwAuthorizedApplication
    {
        // Summary:
        //     Gets or sets the friendly name of the authorized application.
        string Name { [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        get; [param: In]
        [param: MarshalAs(UnmanagedType.BStr)]
        [DispId(1)]
        set; }

        // Summary:
        //     Gets or sets the path of the authorized process image file.
        string ProcessImageFileName { [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        get; [param: In]
        [param: MarshalAs(UnmanagedType.BStr)]
        [DispId(2)]
        set; }

        // Summary:
        //     Gets or sets a value that indicates whether the authorization of the application
        //     is enabled.
        bool Enabled { [DispId(6)]
        get; [DispId(6)]
        [param: In]
        set; }
    }

    // Summary:
    //     Represents a collection that contains firewall exceptions and the rules that are
    //     required when an application must receive incoming messages from the network.
    [Guid("644EFD52-CCF9-486C-97A2-39F352570B30")]
    [ComImport]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwAuthorizedApplications : IEnumerable
    {
        // Summary:
        //     Adds the specified application to the collection of authorized applications with
        //     which the local computer communicates.
        //
        // Parameters:
        //   app:
        //     A reference to an INetFwAuthorizedApplication object that represents the application
        //     that is authorized.
        [DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] NetFwTypeLib.INetFwAuthorizedApplication app);

        // Summary:
        //     Removes the specified application from the collection of authorized applications.
        //
        // Parameters:
        //   imageFileName:
        //     A string value that contains the path that identifies the authorized application
        //     to remove.
        [DispId(3)]
        void Remove([In, MarshalAs(UnmanagedType.BStr)] string imageFileName);

        // Summary:
        //     Gets an enumerator that is used to loop through a collection of authorized applications.
        //
        // Returns:
        //     An enumerator that is used to loop through a collection of authorized applications.
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }
}
