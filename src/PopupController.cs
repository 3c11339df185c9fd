using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A modal message with buttons. Each button closes the popup and then runs its action, if any.
/// </summary>
public class PopupController : MonoBehaviour {
	public GameObject container;
	public Text titleLabel;
	public Text messageLabel;
	public Transform buttonContainer;
	// Inactive button that each addButton clones; its child Text takes the label.
	public Button buttonTemplate;
	// Button colours by PopupButtonColor: GRAY, YELLOW.
	public Color[] buttonColors = { Color.gray, Color.yellow };

	private List<GameObject> buttons = new List<GameObject>();
	private static PopupController _instance;

	public static PopupController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<PopupController>();
			}
			return _instance;
		}
	}

	/// <summary>Shows the popup with no buttons; the caller adds them.</summary>
	public static void display(string title, string message) {
		instance.titleLabel.text = title;
		instance.messageLabel.text = message;
		foreach (GameObject button in instance.buttons) {
			Destroy(button);
		}
		instance.buttons.Clear();
		instance.container.SetActive(true);
	}

	/// <summary>Adds a button named and labelled label; action may be null.</summary>
	public static void addButton(string label, Action action, PopupButtonColor color) {
		Button button = Instantiate(instance.buttonTemplate);
		button.name = label;
		button.transform.SetParent(instance.buttonContainer, false);
		button.gameObject.SetActive(true);
		button.GetComponentInChildren<Text>().text = label;
		button.GetComponent<Image>().color = instance.buttonColors[(int)color];
		button.onClick.AddListener(delegate() {
			instance.container.SetActive(false);
			if (action != null) {
				action();
			}
		});
		instance.buttons.Add(button.gameObject);
	}
}
