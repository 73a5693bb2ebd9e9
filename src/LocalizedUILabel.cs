/*
 * A UI Text that treats its own text as a key and replaces it once with the Localizator
 * translation, on Start or on the first Update after Localizator is ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedUILabel:  Text {
	bool inited = false;
	string keyString;

    // Use this for initialization
    void Start () {
        base.Start();
			if(Localizator.isInited){
				Localize();
			}else if(Application.isEditor){
				Localizator.ForceInit();
			}
	}
	
	// Update is called once per frame
	void Update () {
		if(!inited) Localize();
	}

	string Localize(string source){
		inited = true;
		if(Localizator.defaultLanguage == SystemLanguage.Korean){
			// For Korean the label's font is also swapped.
			this.font = Resources.Load("Fonts/font") as Font;
		}
		return Localizator.Localize (source);
	}

	void Localize(){
		if(Localizator.isInited&&Application.isPlaying){
			keyString = this.text;
            this.text = Localize(keyString);
		}
	}
}
