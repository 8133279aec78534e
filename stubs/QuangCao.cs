// Stand-in for the game's ad service: no ad network is here, so no rewarded video is ever ready.
using System;

public static class QuangCao {
    // The ad service calls this when a rewarded video has been watched to the end.
    public static Action OnRewardComplete;

    public static bool HasVideo() => false;
}
