/*
 * Answers typed questions from canned lines. Start loads the Responses text asset into
 * responseList, one non-empty line per entry. Submit turns the dropdown choice into a question
 * word, builds a lowercase query from it and the input text, picks a matching line or a random
 * fail response, and starts Respond. Respond shows a cycling ellipsis for a random delay before
 * printing the answer. The submit button stays non-interactable from Submit until Respond
 * finishes.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TalkManager : MonoBehaviour
{
    public float minResponseTime = 2.0f;
    public float maxResponseTime = 5.0f;
    public string[] failResponses = {"Sorry, I don't understand." , "I don't quite understand what you ask.", 
        "I don't have anything in the database for that.", "Sorry, there appears to be nothing for that query."};
    public float ellipsesSpeed = .25f;
    public Dropdown dropdown;
    public InputField inputField;
    public Button submitButton;
    public Text OutputBox;
    private TextAsset responseTextFile;
    private List<string> responseList = new List<string>();


    void Start()
    {
        responseTextFile = Resources.Load<TextAsset>("Responses");
        // Reads the lines of the loaded TextAsset, one response a line.
        using (StringReader reader = new StringReader(responseTextFile.text))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if(line != "")
                {
                    responseList.Add(line);
                }
            }
        }
    }

    public void Submit()
    {
        string queryType = FindQueryType(dropdown.value);
        string queryKeywords = inputField.text;
        string response = "";

        if(queryType == "error")
        {
            Debug.LogError("Idk fam it just didn't output a correct thing for the dropdown.");
        }
        else
        {
            submitButton.interactable = false;
            string query = queryType + " " + queryKeywords;
            query = query.ToLower();
            // Every line is checked and a later match overwrites an earlier one, so the last
            // matching line wins; a line starting with "any" matches every query.
            foreach (string resp in responseList)
            {
                if (resp.StartsWith(query) || resp.StartsWith("any"))
                {
                    // Takes the part between the first and second colon; for "who is he:Nobody."
                    // the response is "Nobody.".
                    response = resp.Split(':')[1];
                }
            }

            if(response == "")
            {
                response = failResponses[UnityEngine.Random.Range(0, failResponses.Length)];
            }

            StartCoroutine("Respond", response);
        }
    }

    IEnumerator Respond(string text)
    {
        // The wait is checked only after each full three-step cycle, so with ellipsesSpeed 0.25
        // the delay rounds up to a multiple of 0.75 seconds.
        float waitUntilTime = Time.time + UnityEngine.Random.Range(minResponseTime, maxResponseTime);
        while(Time.time < waitUntilTime)
        {
            OutputBox.text = ".";
            yield return new WaitForSeconds(ellipsesSpeed);
            OutputBox.text = "..";
            yield return new WaitForSeconds(ellipsesSpeed);
            OutputBox.text = "...";
            yield return new WaitForSeconds(ellipsesSpeed);
        }

        OutputBox.text = text;
        Debug.Log("Response: " + text);
        submitButton.interactable = true;

    }

    string FindQueryType(int value)
    {
        switch (value)
        {
            case 0:
                return "who";
            case 1:
                return "what";
            case 2:
                return "when";
            case 3:
                return "where";
            case 4:
                return "why";
            default:
                return "error";
        }
    }
}

[System.Serializable]
public class Phrase
{
    public string Input;
    public string Response;
}
