using System.Runtime.InteropServices;
namespace EdcSvr.UpiClient.Interop;

// The coclass interfaces of the type library: each names its class's default interface (and
// default source interface), and carries that interface's Guid, so `new Edc()` style creation and
// casts reach the same COM object as the *Class types.

[ComImport, Guid("A7E20FBA-2C86-4CF1-A2E2-947E71581343"), CoClass(typeof(EdcClass))]
public interface Edc : IEdc7, IEdcStatus_Event
{
}

[ComImport, Guid("21CFB6F0-9F17-499A-8323-711C3888A2E4"), CoClass(typeof(EdcUPIClass))]
public interface EdcUPI : IEdcUPI, IUPIClient4_Event
{
}

[ComImport, Guid("0127C359-9D0A-46D2-8561-09F3FE3FE169"), CoClass(typeof(EdcSettingsClass))]
public interface EdcSettings : IEdcSettings2
{
}

[ComImport, Guid("B7051FF2-299E-4AB9-A02F-5EC424E28192"), CoClass(typeof(HTTPSSLConnectionClass))]
public interface HTTPSSLConnection : IHTTPSSLConnection
{
}

[ComImport, Guid("E06D3BBE-C3D2-43B7-8DE1-CAD3C4FF9313"), CoClass(typeof(TCPSSLConnectionClass))]
public interface TCPSSLConnection : ITCPSSLConnection
{
}

[ComImport, Guid("1F40AD45-BC21-4B06-A2A0-0CCB56BF9BD6"), CoClass(typeof(ModemConnectionClass))]
public interface ModemConnection : IModemConnection
{
}

[ComImport, Guid("52938BC6-5BAF-489E-BB72-8788F02CF671"), CoClass(typeof(ModemConnectionListClass))]
public interface ModemConnectionList : IModemConnectionList
{
}

[ComImport, Guid("85AC1EFA-2285-47DA-836A-78D60B7B55E2"), CoClass(typeof(ModemConnectionEnumClass))]
public interface ModemConnectionEnum : IModemConnectionEnum
{
}

[ComImport, Guid("00AD0659-628C-4BEF-B337-F3825030AFFD"), CoClass(typeof(ConfiguredProcessorListClass))]
public interface ConfiguredProcessorList : IConfiguredProcessorList
{
}

[ComImport, Guid("FC35D610-161C-4ADF-B58B-90978E88A04E"), CoClass(typeof(ConfiguredProcessorEnumClass))]
public interface ConfiguredProcessorEnum : IConfiguredProcessorEnum
{
}

// The event interfaces name the source interface and the provider class that advises sinks on
// its connection point; the handlers are added on the providers (nothing here subscribes through
// the interfaces themselves).

[ComEventInterface(typeof(IUPIClient), typeof(IUPIClient_EventProvider)), ComVisible(false), TypeLibType(16)]
public interface IUPIClient_Event
{
}

[ComEventInterface(typeof(IUPIClient2), typeof(IUPIClient2_EventProvider)), ComVisible(false), TypeLibType(16)]
public interface IUPIClient2_Event
{
}

[ComEventInterface(typeof(IUPIClient3), typeof(IUPIClient3_EventProvider)), ComVisible(false), TypeLibType(16)]
public interface IUPIClient3_Event
{
}

[ComEventInterface(typeof(IUPIClient4), typeof(IUPIClient4_EventProvider)), ComVisible(false), TypeLibType(16)]
public interface IUPIClient4_Event
{
}

[ComEventInterface(typeof(IEdcStatus), typeof(IEdcStatus_EventProvider)), ComVisible(false), TypeLibType(16)]
public interface IEdcStatus_Event
{
}

[ComEventInterface(typeof(IEdcSettleInfo), typeof(IEdcSettleInfo_EventProvider)), ComVisible(false), TypeLibType(16)]
public interface IEdcSettleInfo_Event
{
}
