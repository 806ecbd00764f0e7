/*
 * Defines the contracts for painting a progress bar in layers: a progress painter draws the fill
 * and carries its own gloss and border painters, while a background painter carries a gloss
 * painter. Every painter is disposable, takes a Rectangle and Graphics to draw into, exposes
 * Resize for a new box and raises PropertiesChanged when its settings change.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Sync
{
    enum GlossStyle
    {
        Top,
        Bottom,
        Both
    }

    enum ProgressType
    {
        Smooth,
        MarqueeWrap,
        MarqueeBounce,
        MarqueeBounceDeep,
        Animated
    }

    interface IProgressPainter : IDisposable
    {
        IGlossPainter GlossPainter { get; set; }
        IProgressBorderPainter ProgressBorderPainter { get; set; }
        void PaintProgress(Rectangle box, Graphics gr);
        event System.EventHandler PropertiesChanged;
        void Resize(Rectangle box);
    }
    /// <summary>
    /// Adds animation speed and an on/off switch to the progress painter contract.
    /// </summary>
    interface IAnimatedProgressPainter : IProgressPainter, IDisposable
    {
        int AnimationSpeed { get; set; }
        bool Animating { get; set; }

    }

    interface IProgressBackgroundPainter : IDisposable
    {
        IGlossPainter GlossPainter { get; set; }
        void PaintBackground(Rectangle box, Graphics gr);
        event System.EventHandler PropertiesChanged;
        void Resize(Rectangle box);
    }

    interface IGlossPainter : IDisposable
    {
        void PaintGloss(Rectangle box, Graphics g);
        event System.EventHandler PropertiesChanged;
        void Resize(Rectangle box);
    }

    interface IProgressBorderPainter : IDisposable
    {
        void PaintBorder(Rectangle box, Graphics gr);
        event System.EventHandler PropertiesChanged;
        void Resize(Rectangle box);
        /// <summary>
        /// Read-only, so callers can query the border thickness but not set it through this
        /// interface.
        /// </summary>
        int BorderWidth { get; }
    }
}
