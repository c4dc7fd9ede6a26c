using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Missions : MonoBehaviour {

    public AudioClip clip;          //Audioclip for typing sound. 
    int typedCount;                 //characters of the message typed so far
    public TextMesh missionTextMesh;    //ui type lable
    private string mission1 = string.Empty;   //first mission
    public AudioSource audioSource; //to play audio
    string mission2 = "Criminal is Breaking Out his Gang Members";      //second mission
    public bool isMissionTyping;    //set once the mission text has finished typing

   
	
    void Start() {
        //to check the current scene and assign the missions accordingly.
        if (Application.loadedLevel == 2) { 
            mission1 = "Control bull and plow all fields.";
            StartMissionMessage(0.1f, mission1);
        }
        else if (Application.loadedLevel == 3)
        {
            mission1 = "Control bull and cultivate all fields.";
            StartMissionMessage(0.1f, mission1);
        }
        else if (Application.loadedLevel == 4)
        {
            mission1 = "Spray water and smooth the surface of \nthe field.";
            StartMissionMessage(0.1f, mission1);
        }
        else if (Application.loadedLevel == 5)
        {
            mission1 = "Control and drive harvester and harvest\n the crops.";
            StartMissionMessage(0.1f, mission1);
        }
        else if (Application.loadedLevel == 6)
        {
            mission1 = "Drive bull cart and drop the crops to \ntheir destination.";
            StartMissionMessage(0.1f, mission1);
        }

        else if (Application.loadedLevel == 7)
        {
            mission1 = "Control bull and plow all fields.";
            StartMissionMessage(0.1f, mission1);
        }
        else if (Application.loadedLevel == 8)
        {
            mission1 = "Control bull and cultivate all fields.";
            StartMissionMessage(0.1f, mission1);
        }
        else if (Application.loadedLevel == 9)
        {
            mission1 = "Spray water and smooth the surface of \nthe field.";
            StartMissionMessage(0.1f, mission1);
        }
        else if (Application.loadedLevel == 10)
        {
            mission1 = "Control and drive harvester and harvest\n the crops.";
            StartMissionMessage(0.1f, mission1);
        }
        else if (Application.loadedLevel == 11)
        {
            mission1 = "Drive bull cart and drop the crops to \ntheir destination.";
            StartMissionMessage(0.1f, mission1);
        }

        else if (Application.loadedLevel == 12)
        {
            mission1 = "Control bull and plow all fields.";
            StartMissionMessage(0.1f, mission1);
        }
        else if (Application.loadedLevel == 13)
        {
            mission1 = "Control bull and cultivate all fields.";
            StartMissionMessage(0.1f, mission1);
        }
        else if (Application.loadedLevel == 14)
        {
            mission1 = "Spray water and smooth the surface of \nthe field.";
            StartMissionMessage(0.1f, mission1);
        }
        else if (Application.loadedLevel == 15)
        {
            mission1 = "Control and drive harvester and harvest\n the crops.";
            StartMissionMessage(0.1f, mission1);
        }
        else if (Application.loadedLevel == 16)
        {
            mission1 = "Drive bull cart and drop the crops to \ntheir destination.";
            StartMissionMessage(0.1f, mission1);
        }
    }
    void Update() {
 
    }

    public void StartMissionMessage(float showtime, string str) {
        // Ends any running chain first; otherwise two chains would each append a character on
        // every tick. A pending hide from an earlier message would hide this one.
        StopAllCoroutines();
        CancelInvoke();
        missionTextMesh.gameObject.SetActive(true);
        isMissionTyping = false;
        typedCount = 0;
        missionTextMesh.text = "";
        StartCoroutine(MissionCoroutine(showtime, str));
    }
    public void StartMissionMessage() {
        StopAllCoroutines();
        CancelInvoke();
        missionTextMesh.gameObject.SetActive(true);
        isMissionTyping = false;
        typedCount = 0;
        missionTextMesh.text = "";
        StartCoroutine(MissionCoroutine2(mission2));
    }

    /// <summary>
    /// Types one character per tick and then restarts itself, stopping once missionOne sets
    /// isMissionTyping. At t = 0.1, a 33-character mission takes 34 ticks, about 3.4 seconds, with
    /// a click on every tick.
    /// </summary>
    IEnumerator MissionCoroutine(float t, string str) {
        if (!isMissionTyping) {
            yield return new WaitForSeconds(t);
            audioSource.PlayOneShot(clip);
            missionOne(str);
            StartCoroutine(MissionCoroutine(t, str));
        }
    }

    IEnumerator MissionCoroutine2(string str) {
        if (!isMissionTyping) {
            yield return new WaitForSeconds(0.1f);
            audioSource.PlayOneShot(clip);
            missionTwo(str);
            StartCoroutine(MissionCoroutine2(str));
        }
    }

    /// <summary>
    /// Each call appends one character of st and advances typedCount; once typedCount reaches the
    /// end it sets isMissionTyping so the chain stops.
    /// </summary>
    public void missionOne(string st) {
        if (typedCount < st.Length) {
            // StartMissionMessage empties the text mesh and sets typedCount back, so each message
            // starts from its first character.
            missionTextMesh.text = missionTextMesh.text + st[typedCount];
            typedCount++;
        }

        else {
            isMissionTyping = true;
            // Invoke finds the method by name, so this string must match DeActiveUIlable exactly.
            Invoke("DeActiveUIlable", 2);
        }
    }

    /// <summary>
    /// Uses the same counter typedCount as missionOne, so typedCount must be at zero when this
    /// message begins.
    /// </summary>
    public void missionTwo(string st) {
        if (typedCount < st.Length) {
            missionTextMesh.text = missionTextMesh.text + mission2[typedCount];
            typedCount++;
        }
        else {
            isMissionTyping = true;
            Invoke("DeActiveUIlable", 5);
        }
    }

    void DeActiveUIlable() {
        missionTextMesh.gameObject.SetActive(false);
    }
}
