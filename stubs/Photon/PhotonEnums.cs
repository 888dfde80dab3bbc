// Stands in for the PUN client / game server (not rebuilt): a single-client stand-in in this process.
// The PUN enums and the [RPC] attribute.
using System;

public enum PhotonTargets { All, MasterClient }

public enum ConnectionState { Disconnected, Connecting, Connected }

public enum CloudRegionCode { eu = 0, us = 1, asia = 2, jp = 3, none = 4, au = 5 }

[AttributeUsage(AttributeTargets.Method)]
public class RPCAttribute : Attribute {
}
