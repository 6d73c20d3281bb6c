/*
 * Builds a row of 163 scenery objects at start, placing each one to the right of the one before,
 * using sprite bounds plus a gap. Most objects take a pattern sprite that cycles through _Sprites,
 * at height 2. Pattern slots 7 and 15 become water. Landmark sprites tagged Property1 are placed
 * at the first land slot, once x passes 500, 1000 and 1500, and at slots 159 and 162. posX holds
 * the last placed x, so the later landmark checks see how far the row has reached.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnvironmentHandler : MonoBehaviour
{
    public GameObject _Property;
    public GameObject _Water;
    public Sprite[] _SpecialImages;
    public Sprite[] _Sprites;
    bool _isFirstObject = false, _StatueCreated = false, _Building1Created = false, _Building2Created = false, _Building3Created = false, _Building4Created = false;
    float posX;
    float posY;
    bool _isWater;
    List<GameObject> propertyList = new List<GameObject>();
    // Start is called before the first frame update
    void Start()
    {
        SetProperties();
    }

    void SetProperties()
    {
        for (int j = 0; j < 163; j++)
        {
            // Wraps j into the _Sprites range: with 10 sprites, j = 17 gives 7. An empty _Sprites
            // array makes the modulo throw.
            int patternIndex = j < _Sprites.Length ? j : j % (_Sprites.Length);
            if(patternIndex == 7 || patternIndex == 15)
            {
                // Water is only placed before slot 159, which keeps the last slots for land.
                if(j < 159)
                {
                    _isWater = true;
                }
                else
                {
                    _isWater = false;
                }
            }
            else
            {
                _isWater = false;
            }
            GameObject _prop = _isWater ? Instantiate(_Water) : Instantiate(_Property);
            // These checks run in order, so each slot gets at most one landmark, and a landmark's
            // height replaces the default 2.
            if(!_isFirstObject && !_isWater)
            {
                _prop.GetComponent<SpriteRenderer>().sprite = _SpecialImages[3];
                _isFirstObject = true;
                _prop.tag = "Property1";
                posY = 11f;
            }
            else if(posX > 500 && !_StatueCreated && !_isWater)
            {
                _prop.GetComponent<SpriteRenderer>().sprite = _SpecialImages[0];
                _StatueCreated = true;
                posY = 22f;
                _prop.tag = "Property1";
            }
            else if(posX > 1000 && !_Building1Created && !_isWater)
            {
                _prop.GetComponent<SpriteRenderer>().sprite = _SpecialImages[1];
                _Building1Created = true;
                posY = 11f;
                _prop.tag = "Property1";
            }
            else if(posX > 1500 && !_Building2Created && !_isWater)
            {
                _prop.GetComponent<SpriteRenderer>().sprite = _SpecialImages[2];
                _Building2Created = true;
                posY = 14.5f;
                _prop.tag = "Property1";
            }
            else if(j == 159 && !_Building3Created && !_isWater)
            {
                _prop.GetComponent<SpriteRenderer>().sprite = _SpecialImages[1];
                _Building3Created = true;
                posY = 11f;
                _prop.tag = "Property1";
            }
            else if(j == 162 && !_Building4Created && !_isWater)
            {
                _prop.GetComponent<SpriteRenderer>().sprite = _SpecialImages[2];
                _Building4Created = true;
                posY = 14.5f;
                _prop.tag = "Property1";
            }
            else if(!_isWater)
            {
                _prop.GetComponent<SpriteRenderer>().sprite = _Sprites[patternIndex];
                posY = 2f;
            }
            // The first object takes the template's own position. Each later one sits at its
            // predecessor's x plus both sprites' right bounds, plus a random gap of 4 to 5, or 20
            // from slot 160 on.
            Vector3 setPos = _Property.transform.position;
            propertyList.Add(_prop);
            if(propertyList.Count > 1)
            {
                setPos = propertyList[propertyList.Count - 2].transform.position;
                setPos.x += propertyList[propertyList.Count - 1].GetComponent<SpriteRenderer>().sprite.bounds.max.x + propertyList[propertyList.Count - 2].GetComponent<SpriteRenderer>().sprite.bounds.max.x + (j < 160 ? Random.Range(4f, 5f) : 20f);
            }
            // No branch sets posY for water objects, so they keep the posY of the object before
            // them.
            setPos.y = posY;
            posX = setPos.x;
            _prop.transform.position = setPos;
            // The collider is replaced so that its outline is rebuilt from the newly assigned
            // sprite.
            Destroy(_prop.GetComponent<PolygonCollider2D>());
            _prop.gameObject.AddComponent<PolygonCollider2D>();
        }
    }
}
