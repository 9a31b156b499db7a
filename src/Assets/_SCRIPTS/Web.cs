/*
 * Bridges to the Kongregate web API through page JavaScript. Start asks Kongregate's Unity support
 * to initialise and to send login details back to "! SHARED !". Both callbacks parse
 * "id|name|token" into the fields. SUBMIT_SCORE sends only after the API-loaded callback has run.
 */
using UnityEngine;

public class Web : MonoBehaviour 
{
    public bool isKongregate = false;
    public int userId;
    public string username = "Guest";
    public string gameAuthToken = string.Empty;

    void Start () 
	{
        Application.ExternalEval("if(typeof(kongregateUnitySupport) != 'undefined'){"
			+ " kongregateUnitySupport.initAPI('! SHARED !', 'OnKongregateAPILoaded');"
        	+ "};");
		
        Application.ExternalEval("kongregate.services.addEventListener('login', function(){"
			+	"\tvar services = kongregate.services;"
			+	"\tvar params=[services.getUserId(), services.getUsername(), services.getGameAuthToken()].join('|');"
			+	"\tkongregateUnitySupport.getUnityObject().SendMessage('! SHARED !', 'OnKongregateUserSignedIn', params);"
			+ "});");
    }

    void OnKongregateAPILoaded(string userInfoString) 
	{
		isKongregate = true;

		ADD_DATA(userInfoString);
    }

	public void SUBMIT_SCORE(int S)
	{
		if (!isKongregate) return;
		Application.ExternalCall("kongregate.stats.submit", "Score", S);
	}

    void OnKongregateUserSignedIn(string userInfoString) 
	{
		ADD_DATA(userInfoString);
    }

	void ADD_DATA(string userInfoString)
	{
		string[] split = userInfoString.Split(new string[]{"|"}, System.StringSplitOptions.None);
        // The string must have at least three parts, and int.Parse throws on a non-numeric id.
        userId = int.Parse(split[0]);
		username = split[1];
		gameAuthToken = split[2];
	}
}
