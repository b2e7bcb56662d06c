/*
 * Copies another Text into this object's Text through a format string, on enable and again every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class text_bind : MonoBehaviour {

	public Text bind_text;

	private Text self_text;

	public string format = string.Empty;
	// Use this for initialization
	void Awake () {
		self_text = GetComponent<Text> ();

		// An empty format falls back to "{0}", which shows the bound text as it is.
		if (format == string.Empty) {
			format = "{0}";
		}

	}

	void OnEnable()
	{
		
		// With no bound Text, this Text keeps its current content.
		if (bind_text == null) {
			return;
		}

		int number = 0;

		// Numeric text is formatted as an int, so a format such as "{0:N0}" can add digit grouping
		// to "1500".
		if (int.TryParse (bind_text.text, out number)){

		self_text.text = string.Format (format, number);

		}

		else {

		self_text.text = string.Format (format, bind_text.text);

		}
	}
	
	// Update is called once per frame
	void Update () {
		// Repeats the OnEnable steps each frame, so changes to bind_text show at once.
		if (bind_text == null) {
			return;
		}

		int number = 0;

		if (int.TryParse (bind_text.text, out number)){

		self_text.text = string.Format (format, number);

		}

		else {
		self_text.text = string.Format (format, bind_text.text);

		}
	}
}
