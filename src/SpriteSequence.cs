/*
 * Shows sprites from a list on an Image, or on a RawImage if there is no Image, advancing one
 * entry every frameRate seconds. With randomize on, the list is reshuffled after each full pass.
 * AddSprites merges the second list in and shuffles. overRide pins a fixed sprite instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpriteSequence : MonoBehaviour
{
    public List<Sprite> sprites = new List<Sprite>();
    public List<Sprite> spritesTwo = new List<Sprite>();

    public float frameRate;
    float count;
    int index;

    System.Random rng = new System.Random();

    Image img;
    RawImage rawImg;

    public bool randomize;

    bool isRaw;

    public bool overRide;
    public Sprite overrideSprite;

    void Start()
    {
        img = GetComponent<Image>();

        // Without an Image the RawImage is used, and each sprite's texture is shown in place of
        // the sprite.
        if (img == null)
        {
            rawImg = GetComponent<RawImage>();
            isRaw = true;
        }

    }

    public void AddSprites()
    {
        sprites.AddRange(spritesTwo);

        int n = sprites.Count;
        // Fisher–Yates shuffle: each position from the end swaps with a random index at or before
        // it.
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            var value = sprites[k];
            sprites[k] = sprites[n];
            sprites[n] = value;
        }
        // Playback restarts from the first entry of the newly shuffled list.
        index = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (overRide)
        {
            if (!isRaw) img.sprite = overrideSprite;
            else rawImg.texture = overrideSprite.texture;
            return;
        }

        count += Time.deltaTime;

        // Leftover time is kept; with frameRate 0.1 and count 0.13, one frame is shown and 0.03
        // carries over. Only one frame advances per Update, however large count is.
        if (count < frameRate) return;
        count -= frameRate;

        // Wraps once index passes the end. An empty list would still reach the indexing below and
        // throw.
        if(index > sprites.Count - 1)
        {
            index = 0;
            if (randomize){
                int n = sprites.Count;
                while (n > 1)
                {
                    n--;
                    int k = rng.Next(n + 1);
                    var value = sprites[k];
                    sprites[k] = sprites[n];
                    sprites[n] = value;
                }
            }
        }

        if (!isRaw) img.sprite = sprites[index];
        else rawImg.texture = sprites[index].texture;
        index++;

        
    }
}
