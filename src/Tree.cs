/*
 * Places pooled roadside scenery objects on one side of the road. Each object gets a random mesh
 * and material from the list pair that matches Global._backgroundType, then scrolls toward
 * negative world Z until it is recycled. Init must run before MoveTree: it stores the side, sets
 * the X offset and, for some backgrounds, a Y rotation, then calls ChangeMesh and activates the
 * object. Update translates along the local axis that the stored rotation turns into world -Z.
 * Once z drops below -10, it parks the object at z 90, deactivates it and returns it to
 * Global._moveLeftTrees or Global._moveRightTrees, where Trees picks it up again.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class Tree : MonoBehaviour {
    /// <summary>
    /// Each mesh list pairs with the material list below it by index, so ChangeMesh sets both from
    /// one random index. Each pair needs at least as many entries as its background's index range;
    /// _treeMeshs needs eight, since background 1 uses indices 4 to 7.
    /// </summary>
    public List<Mesh> _treeMeshs = new List<Mesh>();
    public List<Material> _treeMaterials = new List<Material>();

    public List<Mesh> _buildingMeshs = new List<Mesh>();
    public List<Material> _buildingMaterials = new List<Material>();

    public List<Mesh> _holloweenMeshs = new List<Mesh>();
    public List<Material> _holloweenMaterials = new List<Material>();

    public List<Mesh> _egyptMeshs = new List<Mesh>();
    public List<Material> _egyptMaterials = new List<Material>();

    public List<Mesh> _racingMeshs = new List<Mesh>();
    public List<Material> _racingMaterials = new List<Material>();

    public List<Mesh> _constMeshs = new List<Mesh>();
    public List<Material> _constMaterials = new List<Material>();

    public List<Mesh> _fieldMeshs = new List<Mesh>();
    public List<Material> _fieldMaterials = new List<Material>();

    public List<Mesh> _cloudMeshs = new List<Mesh>();
    public List<Material> _cloudMaterials = new List<Material>();

    public List<Mesh> _oldbuildingMeshs = new List<Mesh>();
    public List<Material> _oldbuildingMaterials = new List<Material>();

    public List<Mesh> _mayaMeshs = new List<Mesh>();
    public List<Material> _mayaMaterials = new List<Material>();

    public List<Mesh> _zooMeshs = new List<Mesh>();
    public List<Material> _zooMaterials = new List<Material>();

    public MeshFilter _mesh;
    public Renderer _renderer;

    private Transform _transform;

    private TreePos _treePos;

    private float offset;

    /// <summary>
    /// Set by MoveTree and cleared by StopTree; Update does nothing while it is false, so an
    /// initialised object stays still until MoveTree is called.
    /// </summary>
    private bool _isRunning;

    /// <summary>
    /// Y angles stored per side; Update compares them against -90, 90 and 180 to choose the
    /// translation axis. When a background case does not assign them, the values from the object's
    /// earlier use remain, and so does the transform's rotation.
    /// </summary>
    private float _leftRotate;
    private float _rightRotate;

    /// <summary>
    /// Pooled objects pass through here every time they are reused, so each setting made here
    /// replaces the previous use. ChangeMesh runs last because some backgrounds move X again once
    /// the mesh is chosen.
    /// </summary>
    public void Init(TreePos treepos)
    {
        _treePos = treepos;
        // Integer Random.Range excludes its upper bound, so the default distance from the centre
        // line is 9 to 16; the switch below may replace it.
        float rightX = Random.Range(9, 17);

        // The tutorial scene skips the background switch: it uses the default distance, takes
        // ChangeMesh's tutorial branch and leaves the rotation fields unchanged.
        if (Application.loadedLevelName == "Tutorial")
        {
            if (_treePos == TreePos.Left)
            {
                // Zero-duration DOTween calls set position, rotation or scale through the tween
                // system instead of animating them; left objects get the negated distance.
                this.transform.DOMoveX(-rightX, 0);
            }
            else
            {
                this.transform.DOMoveX(rightX, 0);
            }

            ChangeMesh();
            this.gameObject.SetActive(true);

            return;
        }

        switch (Global._backgroundType)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                // Fixed distance of 14 and a quarter turn. With Y at -90, local left points to
                // world -Z; with Y at 90, local right does, which matches the branches in Update.
                rightX = 14;

                if (_treePos == TreePos.Left)
                {
                    _leftRotate = -90;
                    this.transform.DORotate(new Vector3(0, -90), 0);
                }
                else
                {
                    _rightRotate = 90;
                    this.transform.DORotate(new Vector3(0, 90), 0);
                }
                break;
            case 3:
                rightX = Random.Range(13, 30);
                break;
            case 4:
                rightX = Random.Range(16, 30);

                if (_treePos == TreePos.Left)
                {
                    _leftRotate = -90;
                    this.transform.DORotate(new Vector3(0, -90), 0);
                }
                else
                {
                    _rightRotate = 90;
                    this.transform.DORotate(new Vector3(0, 90), 0);
                }
                break;
            case 5:
                // Left objects are mirrored by scaling X and Z by -1 instead of being rotated; the
                // rotation fields are not touched here.
                rightX = 21;
                if (_treePos == TreePos.Left)
                {
                    this.transform.DOScale(new Vector3(-1, 1, -1), 0);
                }
                else
                {
                    this.transform.DOScale(new Vector3(1, 1, 1), 0);
                }
                break;
            case 6:
                rightX = Random.Range(13, 20);

                // Left keeps Y at 0, where local back is world -Z; right turns to 180, so local
                // forward is world -Z.
                if (_treePos == TreePos.Left)
                {
                    _leftRotate = 0;
                    this.transform.DORotate(new Vector3(0, 0), 0);
                }
                else
                {
                    _rightRotate = 180;
                    this.transform.DORotate(new Vector3(0, 180), 0);
                }
                break;
            case 7:
                rightX = Random.Range(13, 80);
                break;
            case 8:
                rightX = Random.Range(10, 40);
                break;
            case 9:
                rightX = 14;

                if (_treePos == TreePos.Left)
                {
                    _leftRotate = -90;
                    this.transform.DORotate(new Vector3(0, -90), 0);
                }
                else
                {
                    _rightRotate = 90;
                    this.transform.DORotate(new Vector3(0, 90), 0);
                }
                break;
            case 10:
                rightX = Random.Range(12, 25);
                break;
            case 11:
                break;
            case 12:
                rightX = 14;

                if (_treePos == TreePos.Left)
                {
                    _leftRotate = -90;
                    this.transform.DORotate(new Vector3(0, -90), 0);
                }
                else
                {
                    _rightRotate = 90;
                    this.transform.DORotate(new Vector3(0, 90), 0);
                }
                break;
            case 13:
                rightX = 14;

                if (_treePos == TreePos.Left)
                {
                    _leftRotate = -90;
                    this.transform.DORotate(new Vector3(0, -90), 0);
                }
                else
                {
                    _rightRotate = 90;
                    this.transform.DORotate(new Vector3(0, 90), 0);
                }
                break;
            case 14:
                rightX = Random.Range(12, 35);

                // The reverse of the other quarter-turn cases: left turns to 90 and right to -90,
                // and Update's matching branches still move both toward world -Z.
                if (_treePos == TreePos.Left)
                {
                    _leftRotate = 90;
                    this.transform.DORotate(new Vector3(0, 90), 0);
                }
                else
                {
                    _rightRotate = -90;
                    this.transform.DORotate(new Vector3(0, -90), 0);
                }
                break;
        }
        
        // rightX is always a positive distance and the side decides its sign; for example, a roll
        // of 12 on a left object puts it at X -12.
        if(_treePos == TreePos.Left)
        {
            this.transform.DOMoveX(-rightX, 0);
        }
        else
        {
            this.transform.DOMoveX(rightX, 0);
        }

        ChangeMesh();
        this.gameObject.SetActive(true);
	}

    public void MoveTree()
    {
        _isRunning = true;
    }

    public void StopTree()
    {
        _isRunning = false;
    }
    
    void Update () {
        if (!_isRunning)
            return;

        // Each branch picks the local axis that the stored Y angle turns into world -Z: back at 0,
        // forward at 180, left at -90 and right at 90. Translate uses local space, so the speed of
        // ScrollSpeed times _screenSpeed times 5 units per second applies along that world
        // direction.
        if (_treePos == TreePos.Left)
        {
            if (_leftRotate == -90)
            {
                transform.Translate(Vector3.left * Global.ScrollSpeed * Global._screenSpeed * 5 * Time.deltaTime);
            }
            else if (_leftRotate == 90)
            {
                transform.Translate(Vector3.right * Global.ScrollSpeed * Global._screenSpeed * 5 * Time.deltaTime);
            }
            else if (_leftRotate == 180)
            {
                transform.Translate(Vector3.forward * Global.ScrollSpeed * Global._screenSpeed * 5 * Time.deltaTime);
            }
            else
            {
                transform.Translate(Vector3.back * Global.ScrollSpeed * Global._screenSpeed * 5 * Time.deltaTime);
            }
        }
        else
        {
            if (_rightRotate == -90)
            {
                transform.Translate(Vector3.left * Global.ScrollSpeed * Global._screenSpeed * 5 * Time.deltaTime);
            }
            else if (_rightRotate == 90)
            {
                transform.Translate(Vector3.right * Global.ScrollSpeed * Global._screenSpeed * 5 * Time.deltaTime);
            }
            else if (_rightRotate == 180)
            {
                transform.Translate(Vector3.forward * Global.ScrollSpeed * Global._screenSpeed * 5 * Time.deltaTime);
            }
            else
            {
                transform.Translate(Vector3.back * Global.ScrollSpeed * Global._screenSpeed * 5 * Time.deltaTime);
            }
        }
        
        // Past z -10 the object is recycled: it moves to z 90 with X and Y kept, is hidden and is
        // appended to its side's pool list. Trees takes entries from index 0, so pooled objects
        // are reused in arrival order.
        if (this.transform.position.z < -10)
        {
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 90);
            this.gameObject.SetActive(false);

            if (_treePos == TreePos.Left)
                Global._moveLeftTrees.Add(this);
            else
                Global._moveRightTrees.Add(this);
        }
	}

    /// <summary>
    /// One shared index keeps each mesh and material matched. A background outside 0 to 14 matches
    /// no case and keeps the previous mesh.
    /// </summary>
    void ChangeMesh()
    {
        if(Application.loadedLevelName == "Tutorial")
        {
            // The upper bound is exclusive, so this picks indices 0 to 3 of _treeMeshs.
            int r = Random.Range(0, 4);

            this._mesh.mesh = this._treeMeshs[r];
            this._renderer.material = _treeMaterials[r];

            return;
        }

        switch (Global._backgroundType)
        {
            case 0:
                int a = Random.Range(0, 4);

                this._mesh.mesh = this._treeMeshs[a];
                this._renderer.material = _treeMaterials[a];
                break;
            case 1:
                // Random.Range(0, 4) indexes this array, so the mesh index is 4, 5, 6 or 7.
                int[] b = { 4, 5, 6, 7 };
                int t = b[Random.Range(0, 4)];

                this._mesh.mesh = this._treeMeshs[t];
                this._renderer.material = _treeMaterials[t];
                break;
            case 2:
                // Index 0 to 13, so _buildingMeshs and _buildingMaterials need fourteen entries
                // each; case 12 uses the same range.
                int c = Random.Range(0, 14);

                this._mesh.mesh = this._buildingMeshs[c];
                this._renderer.material = _buildingMaterials[c];
                break;
            case 3:
                // Index 1 to 7 by default, replaced by 0 when the second roll (0 to 99) is below
                // 5, about a 5 percent chance; the first roll never gives 0.
                int d = Random.Range(1, 8);
                if (Random.Range(0, 100) < 5)
                    d = 0;

                this._mesh.mesh = this._holloweenMeshs[d];
                this._renderer.material = _holloweenMaterials[d];
                // These DOMoveX calls come after the one Init already issued and reposition by
                // mesh: index 0 at 19, indices 1, 2 and 4 at 13 to 15, and index 3 at 10. Indices
                // 5 to 7 keep Init's 13 to 29.
                if(d == 0)
                {
                    int x = 19;
                    if (_treePos == TreePos.Left)
                    {
                        this.transform.DOMoveX(-x, 0);
                    }
                    else
                    {
                        this.transform.DOMoveX(x, 0);
                    }
                }
                else if(d == 1 || d == 2 || d == 4)
                {
                    int x = Random.Range(13, 16);
                    if (_treePos == TreePos.Left)
                    {
                        this.transform.DOMoveX(-x, 0);
                    }
                    else
                    {
                        this.transform.DOMoveX(x, 0);
                    }
                }
                else if(d == 3)
                {
                    if (_treePos == TreePos.Left)
                    {
                        this.transform.DOMoveX(-10, 0);
                    }
                    else
                    {
                        this.transform.DOMoveX(10, 0);
                    }
                }
                break;
            case 4:
                // Index 0 or 1, or 2 when the roll (0 to 99) is below 20, roughly one time in
                // five.
                int e = Random.Range(0, 2);
                if (Random.Range(0, 100) < 20)
                    e = 2;

                this._mesh.mesh = this._egyptMeshs[e];
                this._renderer.material = _egyptMaterials[e];
                break;
            case 5:
                // Index 1 to 5, or 0 on a 10 percent roll, so _racingMeshs needs six entries.
                int f = Random.Range(1, 6);
                if (Random.Range(0, 100) < 10)
                    f = 0;

                this._mesh.mesh = this._racingMeshs[f];
                this._renderer.material = _racingMaterials[f];
                break;
            case 6:
                // Index 0 to 8, so this pair needs nine entries.
                int g = Random.Range(0, 9);

                this._mesh.mesh = this._constMeshs[g];
                this._renderer.material = _constMaterials[g];
                break;
            case 7:
                int h = Random.Range(0, 4);

                this._mesh.mesh = this._fieldMeshs[h];
                this._renderer.material = _fieldMaterials[h];
                break;
            case 8:
                int i = Random.Range(0, 3);

                this._mesh.mesh = this._cloudMeshs[i];
                this._renderer.material = _cloudMaterials[i];
                break;
            case 9:
                int j = Random.Range(0, 5);

                this._mesh.mesh = this._oldbuildingMeshs[j];
                this._renderer.material = _oldbuildingMaterials[j];
                break;
            case 10:
                int k = Random.Range(0, 8);

                this._mesh.mesh = this._mayaMeshs[k];
                this._renderer.material = _mayaMaterials[k];
                // Distance depends on the mesh: indices 2 to 4 at 12, index 0 at 24 and index 1 at
                // 36. Indices 5 to 7 keep the 12 to 24 chosen in Init.
                if(k == 2 || k == 3 || k == 4)
                {
                    int x = 12;
                    if (_treePos == TreePos.Left)
                    {
                        this.transform.DOMoveX(-x, 0);
                    }
                    else
                    {
                        this.transform.DOMoveX(x, 0);
                    }
                }
                else if(k == 0)
                {
                    int x = 24;
                    if (_treePos == TreePos.Left)
                    {
                        this.transform.DOMoveX(-x, 0);
                    }
                    else
                    {
                        this.transform.DOMoveX(x, 0);
                    }
                }
                else if(k == 1)
                {
                    int x = 36;
                    if (_treePos == TreePos.Left)
                    {
                        this.transform.DOMoveX(-x, 0);
                    }
                    else
                    {
                        this.transform.DOMoveX(x, 0);
                    }
                }
                break;
            case 11:
                int l = Random.Range(0, 4);

                this._mesh.mesh = this._treeMeshs[l];
                this._renderer.material = _treeMaterials[l];
                break;
            case 12:
                int m = Random.Range(0, 14);

                this._mesh.mesh = this._buildingMeshs[m];
                this._renderer.material = _buildingMaterials[m];
                break;
            case 13:
                int n = Random.Range(0, 5);

                this._mesh.mesh = this._oldbuildingMeshs[n];
                this._renderer.material = _oldbuildingMaterials[n];
                break;
            case 14:
                // Index 0 to 9, so the zoo pair needs ten entries.
                int o = Random.Range(0, 10);

                this._mesh.mesh = this._zooMeshs[o];
                this._renderer.material = _zooMaterials[o];
                break;
        }
    }
}
