/*
 * Runs the main menu. On start it shows the saved top speed and best distance, restores the sound
 * setting, and swaps the title between two sprites every half second. Buttons and the Escape key
 * switch among the menu, help and quit panels, sending numbered ad requests by SendMessage to an
 * object named "ads". Play shows a loading object, then after two seconds Update drives child 0
 * rightward until it passes x = 10 and loads the next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;           // Enables the use of Lists.

using UnityEngine.UI;

//JavaScript can't access Generic (C#) collections
using Boo.Lang;

[System.Serializable]
public class menuCanvas : MonoBehaviour {

	public GameObject menu;
	public GameObject help;
	public GameObject quit;
	public Text topSpeed;
	public Text bestDis;
	public Image title;
	public Sprite t1;
	public Sprite t2;
		
	public Image sound;
	public Sprite sOn;
	public Sprite sOff;
	/// <summary>
	/// Set only by Wait after btnPlay; while true, Update moves the first child every frame.
	/// </summary>
	private bool chalBhai=false;	
	public GameObject ads;		
	

	private int i = 0;
	public GameObject LoadingObj;
	public void Start () {
		Time.timeScale = 1;
		
		topSpeed.text = "Top Speed: "+PlayerPrefs.GetInt("topspeed",0)+" Km/h";
		bestDis.text = "Best Distance: "+PlayerPrefs.GetFloat("bestdistance",0).ToString("F1")+" Km";
		
		// A stored "awaz" of 0, which is also the default, means sound on; soundBtn flips it.
		if (PlayerPrefs.GetInt ("awaz", 0) == 0) {
			sound.sprite = sOn;
			AudioListener.volume = 1;
		} else {
			sound.sprite = sOff;
			AudioListener.volume = 0;
		}
		
		InvokeRepeating ("asdf", 0.5f, 0.5f);
	}
	
	public GameObject tracter;
	
	public  void asdf (){
	if (title.sprite == t1)
		title.sprite = t2;
		else
		title.sprite = t1;
			
			}
	public void Update(){
	
	// Looked up by name each frame until found; the first find also sends request 6.
	if(ads==null){ads = GameObject.Find("ads");
			ads.SendMessage("AdsCallReceive",6);
			
			}
	
		if(chalBhai==true){
							Vector3 pos = transform.GetChild(0).transform.position;
							// Moves 6 units per second, so from x = 0 it passes 10 after about 1.7
							// s.
							pos.x += Time.deltaTime*6;
							transform.GetChild(0).transform.position = pos;
							Vector3 rot3 = transform.GetChild(0).transform.GetChild(3).transform.localEulerAngles;
							// Children 3 and 4 of child 0 spin at 500 degrees per second about z.
							rot3.z -= Time.deltaTime*500;
							transform.GetChild(0).transform.GetChild(3).transform.localEulerAngles = rot3;
							Vector3 rot4 = transform.GetChild(0).transform.GetChild(4).transform.localEulerAngles;
							rot4.z -= Time.deltaTime*500;
							transform.GetChild(0).transform.GetChild(4).transform.localEulerAngles = rot4;
							if(transform.GetChild(0).transform.position.x>10){Application.LoadLevel("tractorRacer");}
				}
					if (Input.GetKeyUp (KeyCode.Escape)) {
					
						// Escape goes back one step: help or quit returns to the menu, and the
						// menu opens quit.
						if (help.activeInHierarchy) {
						menu.SetActive (true);
						help.SetActive (false);
						quit.SetActive (false);
						tracter.SetActive (true);
					}
		else if (quit.activeInHierarchy) {

												No ();
				} else if (menu.activeInHierarchy) {
						menu.SetActive (false);
						help.SetActive (false);
				if(!quit.activeSelf){
					ads.SendMessage("AdsCallReceive",5);
					ads.SendMessage("AdsCallReceive",2);}
						tracter.SetActive (false);
						quit.SetActive (true);
				}
	}
	}
	
	
	 public void ShowAds(){
	if(ads!=null){
		// Request 1 is sent only when "adsI" is already 1, so never on the first play; "adsI" is
		// then set to 1.
		if(PlayerPrefs.GetInt("adsI")==1)
			ads.SendMessage("AdsCallReceive",1);
			ads.SendMessage("AdsCallReceive",5);
			PlayerPrefs.SetInt("adsI",1);
			}
		}

	public void btnHelp(){
	menu.SetActive(false);
	help.SetActive(true);
	quit.SetActive(false);
	}
	public void btnQuit(){
	
	menu.SetActive(false);
	help.SetActive(false);
	quit.SetActive(true);
	}
	public void btnPlay(){
	
		LoadingObj.SetActive(true);
					
			ShowAds();
			
			// Starts at 1, so the menu's child 0 stays visible while the others hide.
			for(i = 1;i<menu.transform.childCount;i++){menu.transform.GetChild(i).gameObject.SetActive(false);}
				StartCoroutine(Wait());
	
	}
	public IEnumerator Wait() {
		yield return new WaitForSeconds(2);
		chalBhai=true;
	}
	
	public void helpClose(){
	menu.SetActive(true);
	help.SetActive(false);
	tracter.SetActive(true);
	}

	public void yes(){
					
					 ads.SendMessage("AdsCallReceive",5);
					ads.SendMessage("AdsCallReceive",3);
					Application.Quit();
	}

	public void  No(){
		ads.SendMessage("AdsCallReceive",6);
		ads.SendMessage("AdsCallReceive",3);	
		
		menu.SetActive(true);
		quit.SetActive(false);	
		help.SetActive(false);
		tracter.SetActive(true);
		
		
		}
	
	public void soundBtn(){
		if (PlayerPrefs.GetInt ("awaz", 0) == 0) {
			sound.sprite = sOff;
			AudioListener.volume = 0;
			PlayerPrefs.SetInt ("awaz", 1);
		} else {
			sound.sprite = sOn;
			AudioListener.volume = 1;
			PlayerPrefs.SetInt ("awaz", 0);
		}
		
	}	
		public void rateMe(){
		
			Application.OpenURL("market://details?id=com.selbevo.tractor.racer.village.drive.speed");
		}
		public void moreGames(){
		
			}
			
			
		
			}
