namespace Base;

/// <summary>How RAATServer.ConnectOrStartAndWaitForExit got a RAATServer: it started one or connected to a running one.</summary>
public enum RAATStartStatus { Started, Connected }
