using UnityEngine;

// The keeper bot's parent: OnHit asks it for a new bot when the old one is destroyed.
public class BotSpawner : MonoBehaviour
{
	public GameObject bot;

	void instantiateNew()
	{
		GameObject newBot = Instantiate(bot, transform.position, transform.rotation);
		newBot.transform.parent = transform;
	}
}
