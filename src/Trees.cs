/*
 * Takes one left and one right object from the Global pools at a speed-scaled interval while
 * running, and Tree.Update returns them; both pools need an entry whenever a spawn is due.
 */
using UnityEngine;

public enum TreePos
{
    Left,
    Right,
}

public class Trees : MonoBehaviour
{
    public void StartMoveTrees()
    {
        _isRunning = true;
    }

    public void StopMoveTrees()
    {
        _isRunning = false;
    }

    bool _isRunning;
    float _dtsum;
    private void Update()
    {
        if (!_isRunning) return;

        if(Global.ScrollSpeed == 0)
        {
            return;
        }

        // This simplifies to 2 / (ScrollSpeed * _screenSpeed) seconds. At a product of 20 that is
        // 0.1 s, and since Tree moves 5 times the product per second, spawns land about 10 units
        // apart.
        float interval = (2.25f / ((Global.ScrollSpeed * Global._screenSpeed) / 20f)) / 10f;
        interval *= 4f / 9f;
        
        if (_dtsum > interval)
        {
            _dtsum = 0f;
            
            Tree l = Global._moveLeftTrees[0];
            l.Init(TreePos.Left);
            l.MoveTree();
            Global._moveLeftTrees.RemoveAt(0);
            Tree r = Global._moveRightTrees[0];
            r.Init(TreePos.Right);
            r.MoveTree();
            Global._moveRightTrees.RemoveAt(0);
        }

        _dtsum += Time.deltaTime;
    }
}
