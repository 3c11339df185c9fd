/*
 * Shows a notification's label and background, keeps the widget opaque for activeDuration seconds
 * (no time at all for OPPOSITE_DIRECTION), then fades it out over dissappearDuration. When the
 * fade ends it hands itself to InGameController and disables itself. Prepare must be called for
 * each reuse, because it resets the timer and turns the component back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationWidget : MonoBehaviour {
	public NotificationType notificationType;
	public Text notificationLabel;
	public Image notificationBG;
	public Image widget;
	
	private float activeDuration = 2f;
	private float dissappearDuration = 0.5f;
	private float dissappearTime;
	private bool isDissapearing;

	private Color transparentColor = new Color(1, 1, 1, 0);

	public void Prepare(NotificationType newType, string text) {
		this.notificationType = newType;
		this.notificationLabel.text = text;
		this.notificationLabel.enabled = true;
		this.notificationBG.enabled = true;
		if (newType == NotificationType.OPPOSITE_DIRECTION) {
			this.dissappearTime = Time.time;
		} else {
			this.dissappearTime = Time.time + this.activeDuration;
		}
		this.isDissapearing = false;
		this.enabled = true;
		this.widget.color = Color.white;
	}
	
	void Start () {
		
	}
	
	void Update () {
		if (Time.time > this.dissappearTime) {
			this.isDissapearing = true;
			// Fade fraction; for example, 0.25 s after dissappearTime gives 0.5, and Color.Lerp
			// clamps anything above 1.
			this.widget.color = Color.Lerp(Color.white, this.transparentColor, (Time.time - this.dissappearTime) / this.dissappearDuration);
		}

		if (this.isDissapearing && Time.time > this.dissappearTime + this.dissappearDuration) {
			InGameController.instance.disableNotification(this);
			this.isDissapearing = false;
			this.enabled = false;
		}
	}
}
