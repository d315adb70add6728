using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AnimationScript : MonoBehaviour {

    List<Sprite> pictures = new List<Sprite>();
    public int counter;
    float startTime;
    public bool playAnimation = true;

    // Use this for initialization
    void Start () {

        // Frames are named with the index zero-padded to five digits: 7 gives "Comp 1_00007", 42
        // gives "Comp 1_00042" and 105 gives "Comp 1_00105".
        for (int i = 0; i < 120; i++)
        {
            string picName = "";
            if (i < 10)
            {
                picName = "Comp 1_0000" + i;
            }
            else if (i >= 10 && i < 100)
            {
                picName = "Comp 1_000" + i;
            }
            else
                picName = "Comp 1_00" + i;
            
            Sprite pic = Resources.Load<Sprite>(picName);

            // A missing frame repeats the previous one. Frame 0 must exist because there is
            // nothing before it.
            if (pic == null)
                pic = pictures[i - 1];

            pictures.Add(pic);
        }
       
        startTime = Time.time;
	}

	// Update is called once per frame
	void Update () {

        if (!this.playAnimation)
            return;
        float t = Time.time - startTime;
        // Playback runs at 30 frames per second, so 1.5 s gives frame 45. All 120 frames take
        // about 4 s, then the main menu loads.
        counter = (int)Mathf.Round(t * 30);

        if(counter >= pictures.Count)
        {
            this.playAnimation = false;
            Application.LoadLevel("MainMenuScene");
            return;
        }
        
        this.gameObject.GetComponent<Image>().sprite = pictures[counter];
    }

}
