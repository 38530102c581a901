using UnityEngine;

/// <summary>
/// Yield instruction that waits the given number of frames.
/// </summary>
public class WaitForFrame : CustomYieldInstruction
{
    private int _frames;

    public WaitForFrame(int frames)
    {
        _frames = frames;
    }

    public override bool keepWaiting
    {
        get { return _frames-- > 0; }
    }
}
