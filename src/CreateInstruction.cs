/*
 * Freezes the game at start by setting the time scale to zero, hides the game UI, shows the
 * objective panel and writes the instruction at index count into its Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateInstruction : MonoBehaviour
{
	public GameObject gameUI;

	public GameObject objectiveUI;

	public GameObject objectiveText;

	public int count;

	private string[] instructions;

	private void Start()
	{
		Time.timeScale = 0f;
		gameUI.SetActive(false);
		objectiveUI.SetActive(true);
		SetInstructions();
		SetText();
	}

	private void SetInstructions()
	{
		instructions = new string[6];
		instructions[0] = "Dont make these kind of monsters come near you, otherwise they will explode.\nHint: Change to shooting stance to kill them from distance";
	}

	private void SetText()
	{
		// count selects the instruction slot.
		objectiveText.GetComponent<Text>().text = instructions[count];
	}
}
