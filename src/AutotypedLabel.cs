/*
 * Types dialogue text into an NGUI label one character per fixed tick, and wraps lines when the
 * next word would exceed the label width. RunText resets the state and starts a run. FixedUpdate
 * then calls GetLetters for word-based text or GetLettersChinese for Chinese, updates the label
 * and plays a click per letter. Skip loops the same steps without pauses or sound until
 * IsCompleted.
 */
using System;
using UnityEngine;

//handle auto typewriter style text for NGUI dialogue system

[RequireComponent (typeof(UILabel), typeof(Animator))]
public class AutotypedLabel : MonoBehaviour 
{
	bool running = false;
	UILabel label;
	public AudioSource audioSource;
	int index;
	string origText;
	string restText;
	string curText;
	string curLine;
	int step = 0;
	int stepDelay = 1;
	int letterWidth = 8;
	int lineWidth;
	/// <summary>
	/// delay counts the fixed ticks to hold after a period; offset counts the newlines inserted by
	/// the Chinese step, so that curText positions map back to origText.
	/// </summary>
	int delay;
	int offset;

	char[] noStartChars = { '!', '%', ')', ',', '.', ':', ';', '?', ']', '}', '¢', '°', '·', '’', '"', '†', '›', '℃', '∶', '、', '。', '〃', '〆', '〕', '〗', '〞', '﹚', '﹜', '！', '＂', '％', '＇', '）', '，', '．', '：', '；', '？', '！', '］', '｝', '～' };
	char[] noEndChars = { '$', '(', '£', '¥', '·', '‘', '\"', '〈', '《', '「', '『', '【', '〔', '〖', '〝', '﹙', '﹛', '＄', '（', '．', '［', '｛', '￡', '￥' };

	void OnEnable()
	{
		label = GetComponent<UILabel>();
		label.text = string.Empty;
	}

	void FixedUpdate () 
	{
		// running stays false until RunText, so origText is never read while it is still null.
		if(running && index < origText.Length)
		{
			step++;
			if(step >= stepDelay)
			{
				step = 0;
				if(delay > 0)
					delay--;
				else 
				{
	                if (Settings.language != Settings.Language.Chinese)
						GetLetters();
					else
                    GetLettersChinese();

					label.text = curText;

	                //Say a letter if we have an text sound source
	                if (audioSource != null && audioSource.clip != null)
	                {
	                        audioSource.PlayOneShot(audioSource.clip);
	                }
				}
			}
		}
	}

	public void RunText(string text)
	{
		label = GetComponent<UILabel>();
		lineWidth = (int)label.localSize.x / letterWidth;

		origText = text;
		curText = string.Empty;
		curLine = string.Empty;
		restText = origText;
		index = 0;
		step = 0;
        offset = 0;

		running = true;

		if (audioSource != null)
			audioSource.volume = Settings.soundVolume;
	}

	void GetLetters()
	{
		if(restText.Length > 0)
		{
			try
			{
				// curText.Length doubles as the read position in origText: a wrap swaps a space
				// for the newline, which keeps the two in step.
				int index = origText.IndexOf(" ", curText.Length + 1);

				string nextWord;

				if(index == -1)
				{
					index = origText.Length - 1;
					// For example, with "Hello world" and curText "Hello", there is no later
					// space, so index is 10 and nextWord is Substring(5, 6), " world".
					nextWord = origText.Substring(curText.Length, index - (curText.Length - 1));
				}
				else
				{
					nextWord = origText.Substring(curText.Length, index - curText.Length);
				}

				label.UpdateNGUIText();
                // If the line is too wide, the newline replaces the leading space: curText becomes
                // 'Hello\n' plus 'w', length 7, which is the origText index of the next 'o'.
                if (NGUIText.CalculatePrintedSize(curLine).x + NGUIText.CalculatePrintedSize(nextWord).x > label.width)
				{
					curText += "\n";
					restText += "#";
					curLine = string.Empty;

					if(nextWord.Length > 0)
						nextWord = nextWord.Substring(1, nextWord.Length - 1);
				}
				if(nextWord.Length > 0)
				{
					curLine += nextWord[0];
					curText += nextWord[0];
					if(nextWord[0].ToString() == ".")
						delay = 10;
				}

				// restText only gates the work by being non-empty; IsCompleted decides when typing
				// is done.
				restText = restText.Substring(1, restText.Length - 1);
			}
			catch(System.ArgumentOutOfRangeException e)
			{
				Debug.Log(e.Message);
			}
			if(IsCompleted())
				running = false;
		}
	}

    void GetLettersChinese()
    {
        if (restText.Length > 0)
        {
            try
            {
                string nextChars = string.Empty;
                // curText.Length - offset skips the inserted newlines; for example, curText
                // 'AB\nC' with offset 1 reads from origText index 3.
                nextChars = origText.Substring(curText.Length - offset, Mathf.Min(3, restText.Length));

                label.UpdateNGUIText();
                if (NGUIText.CalculatePrintedSize(curLine).x + NGUIText.CalculatePrintedSize(nextChars).x > label.width)
                {
                    curText += "\n";
                    curLine = string.Empty;
                    offset++;
                }
               
                if (nextChars.Length > 0)
                {
                    curLine += nextChars[0];
                    curText += nextChars[0];
                }

                restText = restText.Substring(1, restText.Length - 1);
            }
            catch (System.ArgumentOutOfRangeException e)
            {
                Debug.Log(e.StackTrace);
            }
            if (IsCompleted())
                running = false;
        }
    }

	public bool IsCompleted()
	{
        return curText.Length - offset >= origText.Length;
	}

	public void Skip()
	{
		while(!IsCompleted())
		{
	              	if (Settings.language != Settings.Language.Chinese)
				GetLetters();
			else 
				GetLettersChinese();
		}
		label.text = curText;
		running = false;
	}
}
