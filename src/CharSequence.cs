/*
 * Cursor over a script's characters, used by the parser to read the current character and to step
 * forward or back. Stepping skips carriage returns and line feeds and keeps a 1-based line number
 * for error messages; a CR LF pair counts as one line, as does a lone CR or a lone LF.
 */
using System;

internal class CharSequence
{
    private char[] charArray;

    private int cursor;

    private int lineNum;

    public CharSequence(char[] charArray)
    {
        this.charArray = charArray;

        lineNum = 1;
    }

    public virtual int LineNum
    {
        get
        {
            return lineNum;
        }
    }

    /// <summary>
    /// True once the cursor is on the last character, not past it; _parseBlock uses this so it does
    /// not step beyond a final closing brace.
    /// </summary>
    public virtual bool eof()
    {
        return cursor >= charArray.Length - 1;
    }

    public virtual bool bof()
    {
        return cursor == 0;
    }

    /// <summary>
    /// Stepping onto the index past the end raises the array error, which is logged and rethrown
    /// with the line number; a normal return after moving is never a line break.
    /// </summary>
    public virtual char moveNextAndGet()
    {
        char c = '\0';

        while (cursor < charArray.Length)
        {
            try
            {
                c = charArray[++cursor];
            }
            catch (IndexOutOfRangeException)
            {
                QJ_Log.Instance().QJDebugLog("无法识别的代码块(" + lineNum + ")");
                throw new Exception("无法识别的代码块(" + lineNum + ")");
            }

            if (c == '\n')
            {
                // An LF right after a CR is the second half of a CR LF pair that was already
                // counted.
                if (charArray[cursor - 1] != QlInterpreter.CR_IDENTIFIER)
                {
                    lineNum++;
                }
            }
            else if (c == QlInterpreter.CR_IDENTIFIER)
            {
                lineNum++;
            }
            else {
                break;
            }
        }

        return c;
    }

    public char current()
    {
        return charArray[cursor];
    }

    /// <summary>
    /// Steps back over line breaks while lowering the line count, and throws whenever it ends on
    /// index 0.
    /// </summary>
    public virtual char movePrevAndGet()
    {
        char c = '\0';

        while (cursor != 0)
        {
            c = charArray[--cursor];

            if (c == '\n')
            {
                if (charArray[cursor - 1] != QlInterpreter.CR_IDENTIFIER)
                {
                    lineNum--;
                }
            }
            else if (c == QlInterpreter.CR_IDENTIFIER)
            {
                lineNum--;
            }
            else {
                break;
            }
        }

        if (cursor == 0)
        {
            QJ_Log.Instance().QJDebugLog("cursor is already at EOF");

            throw new Exception("cursor is already at EOF");
        }

        return c;
    }

    public virtual void ignoreSpace()
    {
        // Stops at the first non-space; moveNextAndGet also carries it past line breaks, but a
        // line break at the starting position is not skipped.
        for (char c = current(); c == QlInterpreter.SPACE_IDENTIFIER; c = moveNextAndGet())
        {
        }
    }
}
