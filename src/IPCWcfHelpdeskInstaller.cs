/*
 * Declares managed copies of Windows token types: elevation type values 1 to 3, impersonation
 * levels 0 to 3, and structs laid out field for field like the Win32 TOKEN_ELEVATION,
 * SID_AND_ATTRIBUTES and TOKEN_MANDATORY_LABEL structures.
 */
using System;
using HelpDeskInstaller;
using System.Diagnostics.Eventing;
using System.Management;
namespace HelpDeskInstaller
{
    internal enum TOKEN_ELEVATION_TYPE
    {
        TokenElevationTypeDefault = 1,
        TokenElevationTypeFull,
        TokenElevationTypeLimited
    }

    internal enum SECURITY_IMPERSONATION_LEVEL
    {
        SecurityAnonymous,
        SecurityIdentification,
        SecurityImpersonation,
        SecurityDelegation
    }
     struct TOKEN_ELEVATION
     {
         public Int32 TokenIsElevated;
     }
     internal struct SID_AND_ATTRIBUTES
     {
         public IntPtr Sid;
         public Int32 Attributes;
     }
     internal struct TOKEN_MANDATORY_LABEL
     {
         public SID_AND_ATTRIBUTES Label;
     }
}
