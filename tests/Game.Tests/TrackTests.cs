/*
 * Checks Ground.MoveDirection on the first road of the endless scene. A point inside a lane quad
 * gives the segment from z 20 to 40 with an upward normal, ordered by the runner's direction, and
 * points outside the quads give false.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The track under the runner: lane quads, routes and break points.
/// </summary>
public class TrackTests : TestScene
{
    static CharacterControl NewRunner(bool isReverse)
    {
        // The runner supplies only the direction flag, and changeCurGround is set false before the
        // road is queried.
        CharacterControl runner = new GameObject("Runner").AddComponent<CharacterControl>();
        runner.changeCurGround = false;
        runner.character.isReverse = isReverse;
        return runner;
    }

    [Fact]
    public void RoadFindsTheSegmentUnderAPointInsideItsLaneQuadsInTheRunningDirection()
    {
        StartEndless();
        Ground road = GroundManager.Instance.curGround;
        TrackInfo info = new TrackInfo();

        Assert.True(road.MoveDirection(new Vector3(3, 0, 30), ref info, NewRunner(false)));
        Assert.Equal(new Vector3(0, 0, 20), info.start);
        Assert.Equal(new Vector3(0, 0, 40), info.end);
        Assert.Equal(Vector3.up, info.normal);

        // A reversed runner at x -3 gets the same segment with start and end swapped.
        Assert.True(road.MoveDirection(new Vector3(-3, 0, 30), ref info, NewRunner(true)));
        Assert.Equal(new Vector3(0, 0, 40), info.start);
        Assert.Equal(new Vector3(0, 0, 20), info.end);
        Assert.Equal(Vector3.up, info.normal);

        // x 9 lies outside the lane quads and z 130 past the segments, so both calls return false.
        Assert.False(road.MoveDirection(new Vector3(9, 0, 30), ref info, NewRunner(false)));
        Assert.False(road.MoveDirection(new Vector3(0, 0, 130), ref info, NewRunner(false)));
    }
}
