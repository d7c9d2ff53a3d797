/*
 * Extends the base outfit data with nine more string lists, for arm, leg, foot, back suspension
 * and five scarf pieces.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class OutfitNinja : OutfitBase
{
    public List<string> arm;
    public List<string> leg;
    public List<string> foot;
    public List<string> backSuspension;
    public List<string> scarf1;
    public List<string> scarf2;
    public List<string> scarf3;
    public List<string> scarf4;
    public List<string> scarf5;
}
