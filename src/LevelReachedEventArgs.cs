using System;

/// <summary>
/// The level a map node was tapped on.
/// </summary>
public class LevelReachedEventArgs : EventArgs
{
    public int Number { get; private set; }

    public LevelReachedEventArgs(int number)
    {
        Number = number;
    }
}
