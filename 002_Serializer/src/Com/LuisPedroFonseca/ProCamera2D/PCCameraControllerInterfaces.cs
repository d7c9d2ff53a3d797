/*
 * Declares ordering interfaces and option enums for a 2D camera system. The mover and size
 * interfaces are called with the frame's delta time. The size hooks return a new value computed
 * from the one passed in: an overriding size or an adjusted size delta.
 */
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum AutoScaleMode
    {
        None,
        Floor,
        Ceil,
        Round
    }

    public enum ContentFitterMode
    {
        AspectRatio,
        FixedWidth,
        FixedHeight
    }


    public interface IPositionOverrider
    {
        /// <summary>
        /// Each interface has its own order property name, such as POOrder and PrMOrder, so one
        /// class can implement several and take a different position in each ordering.
        /// </summary>
        int POOrder { get; set; }
    }


    public interface IPreMover
    {
        int PrMOrder { get; set; }
        void PreMove(float deltaTime);
    }


    public interface IPostMover
    {
        int PMOrder { get; set; }
        void PostMove(float deltaTime);
    }


    public interface IPositionDeltaChanger
    {
        int PDCOrder { get; set; }
    }


    public interface ISizeOverrider
    {
        int SOOrder { get; set; }
        float OverrideSize(float deltaTime, float originalSize);
    }

    public interface ISizeDeltaChanger
    {
        int SDCOrder { get; set; }
        float AdjustSize(float deltaTime, float originalDelta);
    }

    public enum FollowMode
    {
        BothAxis,
        HorizontalAxis,
        VerticalAxis
    }

    public enum EaseType
    {
        EaseInOut,
        EaseOut,
        EaseIn,
        Linear
    }

    public enum MovementAxis
    {
        XY,
        XZ,
        YZ
    }

    public enum TransitionFXDirection
    {
        Horizontal,
        Vertical
    }

    public enum TransitionFXSide
    {
        Left,
        Right,
        Up,
        Down
    }

    public enum TransitionsFXShaders
    {
        Fade,
        Circle,
        Shutters,
        Wipe,
        Blinds,
        Texture
    }

    public enum TriggerRailsMode
    {
        Disable,
        Enable
    }

    public enum TriggerShape
    {
        CIRCLE,
        RECTANGLE
    }

    /// <summary>
    /// ManualUpdate sits beside the LateUpdate and FixedUpdate choices as a third timing option.
    /// </summary>
    public enum UpdateType
    {
        LateUpdate,
        FixedUpdate,
        ManualUpdate
    }

    public enum ZoomMode
    {
        In,
        Out
    }

}

namespace Com.LuisPedroFonseca.ProCamera2D.TopDownShooter
{

    public enum DoorDirection
    {
        Left,
        Right,
        Up,
        Down
    }
}
