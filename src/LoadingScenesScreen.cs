/*
 * Shows one random gameplay tip while the cinematic scene loads in the background. Loading and a
 * 3-second timer run as separate coroutines started in Start. The new scene appears only once the
 * timer has run out and loading is also finished, so the tip stays up for at least 3 seconds.
 */
using UnityEngine;
using System.Collections;

public class LoadingScenesScreen : MonoBehaviour 
{
	
public float percentageLoaded;
/// <summary>
/// Used as four plain numbers for the tip box. x and w are the left and top as screen fractions, y
/// is added to the top in design units, and z is the width fraction.
/// </summary>
public Quaternion StringsOffset;

string[] tips = new string[]{"Tip: Narrowly missing obstacles charges up your Turbo.", 
	"Tip: A fully charged Turbo Gauge enables Super Turbo!", 
	"Tip: The bullet slows down automatically. Use Turbo to speed Up!", 
	"Tip: Colliding with obstacles will slow you down!",
	"Tip: Be Careful! A slow bullet drops out of the air!",
	"Tip: Colliding with obstacles in Turbo will knock you out of turbo for a short while."
	,"Tip: The Bullet generates an air tunnel that constrains you to a set path."
	, "Tip: Pick up Thingamajigs to boost your Turbo Gauge"
	, "Tip: Once your turbo gauge runs out, you cannot go into turbo until it is recharged. Use it wisely!"
	, "Tip: Super Turbo enables you to pierce through anything without penalties and with full handling."
	, "Tip: Engaging turbo limits your maneuverability."
	, "Tip: The initiation process at Slug Inc. Includes reaching the '1000 Miles Per Hour Club'"
	, "Tip: Be Careful with activating the turbo just before a Ricochet. You don't want to become smooch on the wall do you?"
	, "Tip: Always wear a helmet when riding a bullet"
	, "Tip: As long as you've got swing, darling, you've got it all"
	, "Tip: Stay safe out there and mind the gaps!"
	, "Tip: Collateral damage is not in your job description."
	, "Tip: Why would you ride a bomb!? That's not safe at all!"
	, "Tip: Metallic Objects will Ricochet your bullet into a new direction."
	, "Tip: If at first you dont't succeed... well that's what Bullet Riders are for!"}; 

int chosenTip;

AsyncOperation async;

void Start()
{
// Integer Random.Range excludes its upper bound, so the index always falls inside tips.
chosenTip = Random.Range(0,tips.Length); 
		
StartCoroutine("load");
StartCoroutine("delay");
	}
void OnGUI()
{
	GuiScale.Scale();

	GUI.skin.label.fontSize = 30;
	// In 1920x1080 units, x 0.1, y 0, w 0.8 and z 0.8 give a box 212 from the left, 864 from the
	// top, 1536 wide and 324 high.
	GUI.Label(new Rect(20 + (StringsOffset.x * GuiScale.width),StringsOffset.y + (StringsOffset.w * GuiScale.height),StringsOffset.z * GuiScale.width,GuiScale.height * 0.3f),tips[chosenTip]);
	
}	
	
	
	IEnumerator load()
	{
		async = Application.LoadLevelAsync("Cinematic_Scene");
		async.allowSceneActivation = false;
		yield return async;
	}
	
	IEnumerator delay()
	{
		yield return new WaitForSeconds(3);
		ActivateScene();
	}
	
	void ActivateScene()
	{
		async.allowSceneActivation = true;
	}
}
