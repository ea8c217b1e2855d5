// Stand-in for FingerGestures' event objects, passed with its OnFingerDown, OnFingerUp, OnTap and OnDoubleTap messages.
public class FingerDownEvent
{
}

public class FingerUpEvent
{
}

public class TapGesture
{
}
