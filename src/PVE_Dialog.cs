/*
 * Plays a fixed dialogue that alternates between NPC and player lines, each typed out by a
 * typewriter effect added to its label. The SpeakFinish component on each label flags when a line
 * is done. Update then waits timeGap seconds, clears that flag and shows the other side's next
 * line. The NPC opens with npc[0] in Start, and the exchange stops once index reaches 4.
 */
using UnityEngine;

public class PVE_Dialog : MonoBehaviour {

	public UILabel  playerLabel;
	public UILabel  npcLabel;
	
	string [] player= new string[]{"你好","你是谁","你想要买什么东西","宝剑3块钱一把，白菜2.5角一斤"};
	string [] npc= new string[]{"你好,呵呵","我是赵小明","我要一把杀猪刀","好贵啊,我太二了,今天没带钱"} ;
	
	SpeakFinish playerSpeak;
	SpeakFinish npcSpeak;
	
	int index = 0;
	
	float time;
	
	float timeGap=1.2f;
	
	public bool quickSpeak=false;


	void Start () 
	{
		playerSpeak=playerLabel.GetComponent<SpeakFinish>();
		npcSpeak=npcLabel.GetComponent<SpeakFinish>();

        npcLabel.text = npc[0];

		npcLabel.gameObject.AddComponent<MyTypewriterEffect>();

    }
	
	void Update () 
	{
		// Stopping at 4 means the last player line, player[3], is never followed by an NPC line,
		// so npc[4] is never read.
		if(index<4)  //当对话结束后，不在执行
		{
			if( quickSpeak)
			{
				timeGap=0.7f;
			}
			if( npcSpeak.speakFinish)
			{
				//计算时间
				time += Time.deltaTime;
				if( time>timeGap)
				{
					time = 0;
					npcSpeak.speakFinish=false;
					
					playerLabel.text = player[index];
					playerLabel.gameObject.AddComponent<MyTypewriterEffect>();
					if( quickSpeak)
					{
						playerLabel.GetComponent<MyTypewriterEffect>().charsPerSecond=40;
					}
					// Index advances only after a player line, so each NPC reply reuses it:
					// player[0] is answered by npc[1], and so on up to player[3].
					index+=1;
				}
			}
			
			// This branch shares the same time accumulator as the NPC branch. At most one flag is
			// expected to be set at once, since each flag is cleared before the other side's line
			// starts.
			if(playerSpeak.speakFinish)
			{
				time += Time.deltaTime;
				if(time>timeGap)
				{
					time = 0;
					
					playerSpeak.speakFinish=false;
					npcLabel.text = npc[index];
					npcLabel.gameObject.AddComponent<MyTypewriterEffect>();
					if( quickSpeak)
					{
						npcLabel.GetComponent<MyTypewriterEffect>().charsPerSecond=40;
					}
				}
			}
		}
	}
	void QuickSpeak()
	{
		quickSpeak=true;
	}
	
}
