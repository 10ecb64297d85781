/*
 * Display and terminal settings a screen element exposes: terminal number, name, label, business
 * date, carryover switch, colours, font and whether a wait screen is used.
 */
using System;
using System.Drawing;

namespace ScreenLayout
{
    internal interface IScreenElement
    {
        int GetTerminalNumber();
        string Name { get; }
        string GetLabel();
        DateTime GetDateOfBusiness();
        bool IsCarryoverEnabled();
        Color BackColor { get; }
        Color TextColor { get; }
        Color GradientStart { get; }
        Color GradientEnd { get; }
        Font Font { get; }
        bool UseWaitScreen { get; }
    }
}
