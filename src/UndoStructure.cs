/*
 * Pairs a ball with a grid cell for undo records.
 */
using UnityEngine;

public class UndoStructure {

    public BallScript ball;
    public Grid grid;

    public UndoStructure(BallScript ball, Grid grid) {
        this.ball = ball;
        this.grid = grid;
    }
}
