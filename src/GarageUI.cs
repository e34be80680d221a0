/*
 * Runs the paint garage. Init shows the panel, makes a working copy and a saved copy of the
 * vehicle's paint, hooks the colour picker, syncs the paint toggles and raises the camera. Colour
 * and type edits repaint the vehicle at once through the working copy. Applying buys the paint and
 * commits it to the saved copy; exiting reapplies the saved copy, which undoes any paint not
 * bought. CleanUp must follow Init to restore the camera height and unhook the picker.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GarageUI : MenuPanel {
	Player vehicle;
	PlayerData.Paint currentPaint;
	PlayerData.Paint savedPaint;
	float prevCameraHeight;
	/// <summary>
	/// Stays false while Init runs, so the toggle changes that ActivateForPaint triggers are
	/// ignored by HandlePaintTypeChanged.
	/// </summary>
	bool initialized = false;
	
	public ColorSliders picker;
	public Text priceLabel;
	public Text moneyLabel;
	public PaintToggleButton[] paintToggles;

	void OnEnable() {
	}

	public void Init(Player targetVehicle) {
		Show ();
		initialized = false;
		vehicle = targetVehicle;
		// Two separate copies: edits change only currentPaint, and savedPaint keeps the paint to
		// restore on exit.
		currentPaint = new PlayerData.Paint (vehicle.carPaint);
		savedPaint = new PlayerData.Paint (vehicle.carPaint);

		picker.SetColor (currentPaint.color);
		// Init adds this handler on every call and CleanUp removes it, so each Init needs a
		// matching CleanUp or the handler fires more than once.
		picker.onSliderChanged += HandleColorChangeDelegate;
		Array.ForEach (paintToggles, paintToggle => {
			paintToggle.ActivateForPaint(currentPaint.type);
		});

		// Raise camera
		CameraControl cam = Camera.main.GetComponent<CameraControl>();
		cam.SwitchMode (CameraControl.CameraModes.Overhead);
		cam.SetLookOffset (-0.78f, 0, 1f);
		// Saved so CleanUp can put the camera back at its former height.
		prevCameraHeight = cam.height;
		cam.height = 0.05f;

		ZeroCarExtension z = GameRoot.Game.ZeroCar;
		priceLabel.text = "" + z.GetPaintCost(currentPaint.type).ToString("N0");
		moneyLabel.text = "" + z.moneyFormatted;
		initialized = true;
	}

	private void HandleColorChangeDelegate (Color color) {
		currentPaint.color = color;
		float h, s, v;
		Colors.RGBToHSV (color, out h, out s, out v);
		// The second colour keeps the hue and value but takes 40% of the saturation, so a
		// saturation of 1.0 gives a paler 0.4.
		currentPaint.color2 = Colors.HSVToRGB (h, s * 0.4f, v);
		vehicle.ChangePaint (currentPaint);
	}

	public void HandlePaintTypeChanged(PlayerData.PaintType paintType) {
		if (!initialized) {
			return;
		}

		currentPaint.type = paintType;
		vehicle.ChangePaint (currentPaint);
		priceLabel.text = "" + GameRoot.Game.ZeroCar.GetPaintCost (paintType).ToString("N0");
	}

	public void CleanUp() {
		Hide();

		// Lower camera
		CameraControl cam = Camera.main.GetComponent<CameraControl>();
		cam.SetLookOffset(0, 0, 1);
		cam.height = prevCameraHeight;

		picker.onSliderChanged -= HandleColorChangeDelegate;
	}

	public void OnApplyColor() {
		// Only a successful purchase updates savedPaint; the exit that follows then reapplies the
		// bought paint.
		if (GameRoot.Game.ZeroCar.BuyPaint(currentPaint)) {
			savedPaint.Copy(currentPaint);
			moneyLabel.text = "" + GameRoot.Game.ZeroCar.moneyFormatted;
			OnExitGarage ();
		}
	}

	public void OnExitGarage() {
		// Reapplying savedPaint here reverts any previewed paint that was not bought.
		GameRoot.Player.ChangePaint (savedPaint);
		GameRoot.Game.ZeroCar.ExitGarage ();
	}
}
