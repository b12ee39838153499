/*
 * Serializable record of one visit's arrival and departure turns; DepartureTurn defaults to -1.
 */
using System;

[Serializable]
public class WorldVisit
{
    public int ArrivalTurn;
    public int DepartureTurn = -1;
}
