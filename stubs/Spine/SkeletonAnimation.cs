// Stand-in for the Spine runtime (skeletal animation renderer): keeps the data asset, skin and animations it is told; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class AnimationState
    {
        readonly Dictionary<int, string> tracks = new Dictionary<int, string>();

        public void SetAnimation(int trackIndex, string animationName, bool loop) => tracks[trackIndex] = animationName;
        public string Current(int trackIndex) => tracks.TryGetValue(trackIndex, out var a) ? a : null;
    }
}

public class SkeletonDataAsset : Object { }

public class SkeletonAnimation : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    public string initialSkinName;
    string animationName;

    public Spine.AnimationState state { get; private set; } = new Spine.AnimationState();

    public string AnimationName
    {
        get => animationName;
        set { animationName = value; state.SetAnimation(0, value, true); }
    }

    void Awake() => Reset();

    // Rebuilds from the data asset and skin: a fresh state playing the set animation.
    public void Reset()
    {
        state = new Spine.AnimationState();
        if (animationName != null) state.SetAnimation(0, animationName, true);
    }
}
