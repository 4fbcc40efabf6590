/*
 * Five severity levels in order, from Debug up to Critical.
 */
namespace Base;

public enum TelemetryLevel { Debug, Info, Warning, Error, Critical }
