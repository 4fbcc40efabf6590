namespace Base;

/// <summary>Performance timing scopes: named where they start and end; nothing turns their reporting on.</summary>
public static class PT
{
    /// <summary>
    /// Both methods do nothing, so a call costs only evaluating its argument.
    /// </summary>
    public static void Start(string name) { }

    public static void End() { }
}
