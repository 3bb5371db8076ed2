/*
 * Compiles script text of the form { name(args); ... } into a tree of QlBlock and QlStatement
 * objects by recursive descent over a CharSequence, then runs that tree. Arguments are integers or
 * nested blocks, so a statement can hand code to its callee to run. exec binds the Environment to
 * a thread-static field for the run, and QlStatement.call reads it through Env to look up
 * functions.
 */
using System;

public class QlInterpreter
{
    internal const char CODE_EDGE_IDENTIFIER_LEFT = '{';

    internal const char CODE_EDGE_IDENTIFIER_RIGHT = '}';

    internal const char ARGUMENT_IDENTIFIER_LEFT = '(';

    internal const char ARGUMENT_IDENTIFIER_RIGHT = ')';

    internal const char ARGUMENT_SEPERATOR = ',';

    internal const char STATEMENT_END_IDENTIFIER = ';';

    internal const char CR_IDENTIFIER = '\r';

    internal const char LF_IDENTIFIER = '\n';

    internal const char SPACE_IDENTIFIER = ' ';

    internal const char NEGATIVE_DECIMAL_PREFIX = '-';

    /// <summary>
    /// Each thread has its own copy, so a run sees only the Environment bound on its own thread; it
    /// is null outside exec.
    /// </summary>
    [ThreadStatic]
    private static Environment envThreadLocal;

    private QlBlock codeBlock;

    private QlInterpreter(QlBlock codeBlock)
    {
        this.codeBlock = codeBlock;
    }

    public void exec(Environment env)
    {
        // Bound before the block runs because every statement fetches its function through Env,
        // then reset so Env reads null after a normal finish.
        envThreadLocal = env;
        codeBlock.call();
        envThreadLocal = null;
    }

    public void run(Environment env)
    {
        exec(env);
    }

    public static Environment Env
    {
        get
        {
            return envThreadLocal;
        }
    }

    public static QlInterpreter compile(string script)
    {
        char[] charArray = script.ToCharArray();
        CharSequence seq = new CharSequence(charArray);

        seq.ignoreSpace();

        QlBlock block;
        // A parse failure is logged and replaced by a new exception without the original attached,
        // so the message with the line number appears only in the log that the failing parse step
        // writes.
        try
        {
            block = _parseBlock(seq);
        }
        catch (Exception)
        {
            QJ_Log.Instance().QJDebugLog("Compile ERROR");
            throw new Exception("xxxxxxxxx");
        }
        QlInterpreter interpreter = new QlInterpreter(block);

        return interpreter;
    }

    private static QlBlock _parseBlock(CharSequence seq)
    {
        seq.ignoreSpace();
        if (seq.current() != CODE_EDGE_IDENTIFIER_LEFT)
        {
            QJ_Log.Instance().QJDebugLog("无法识别的代码块头 (" + seq.LineNum + ")");
            throw new Exception("无法识别的代码块头 (" + seq.LineNum + ")");
        }

        seq.moveNextAndGet();

        seq.ignoreSpace();

        QlBlock block = new QlBlock();
        // Loops until the closing brace; each statement parse leaves the cursor just past its
        // semicolon, and an empty block {} skips the loop entirely.
        while (seq.current() != CODE_EDGE_IDENTIFIER_RIGHT)
        {
            QlStatement code = _parseStatement(seq);

            block.addStatement(code);

            seq.ignoreSpace();
        }

        // At top level the closing brace is the last character, so eof is true and the cursor
        // stays on it, because stepping past it would throw. For a nested block the cursor moves
        // on: in runBlock({sayDigit(20);}) it lands on ')'.
        if (!seq.eof())
        {
            seq.moveNextAndGet();
            seq.ignoreSpace();
        }

        return block;
    }

    private static QlStatement _parseStatement(CharSequence seq)
    {
        if (!_isLegalStatementNameChar(seq.current(), true))
        {
            QJ_Log.Instance().QJDebugLog("无法解析的函数名 (" + seq.LineNum + ")");
            throw new Exception("无法解析的函数名 (" + seq.LineNum + ")");
        }

        QlStatement statement = new QlStatement();

        string functionName = string.Empty;

        functionName += seq.current();
        while (_isLegalStatementNameChar(seq.moveNextAndGet(), false))
        {
            functionName += seq.current();
        }

        statement.FunctionName = functionName;

        // The name must be followed directly by '(' because spaces are not skipped here.
        if (seq.current() != ARGUMENT_IDENTIFIER_LEFT)
        {
            QJ_Log.Instance().QJDebugLog("无法解析的statement参数列表 (" + seq.LineNum + ")");
            throw new Exception("无法解析的statement参数列表 (" + seq.LineNum + ")");
        }

        seq.moveNextAndGet();

        while (true)
        {
            char argPrefix = seq.current();

            // A digit or minus sign starts an integer and '{' starts a nested block. Commas and
            // spaces are stepped over without being counted, so f(1 2) and f(1,,2) both yield two
            // arguments.
            if (argPrefix >= '0' && argPrefix <= '9' || argPrefix == NEGATIVE_DECIMAL_PREFIX)
            {
                int val = _parseInteger(seq);

                statement.addArg(val);
            }
            else if (argPrefix == CODE_EDGE_IDENTIFIER_LEFT)
            {
                QlBlock block = _parseBlock(seq);

                statement.addArg(block);
            }
            else if (argPrefix == ARGUMENT_IDENTIFIER_RIGHT)
            {
                break;
            }
            else if (argPrefix == ARGUMENT_SEPERATOR || argPrefix == SPACE_IDENTIFIER)
            {
                seq.moveNextAndGet();
            }
            else
            {
                QJ_Log.Instance().QJDebugLog("无法识别的参数列表 (" + seq.LineNum + ")");
                throw new Exception("无法识别的参数列表 (" + seq.LineNum + ")");
            }
        }

        // The character after ')' must be ';'; line breaks between them are skipped, but a space
        // is not.
        if (seq.moveNextAndGet() != STATEMENT_END_IDENTIFIER)
        {
            QJ_Log.Instance().QJDebugLog("无法识别的语句结束符(" + seq.LineNum + ")");
            throw new Exception("无法识别的语句结束符(" + seq.LineNum + ")");
        }

        seq.moveNextAndGet();

        return statement;
    }

    private static int _parseInteger(CharSequence seq)
    {
        char lookChar = seq.current();
        if (!(lookChar >= '0' && lookChar <= '9' || lookChar == '-'))
        {
            QJ_Log.Instance().QJDebugLog("解析Integer失败(" + seq.LineNum + ")");
            throw new ArgumentException("解析Integer失败(" + seq.LineNum + ")");
        }

        string buffer = string.Empty;

        // Keeps the first character, which may be '-', then only digits, so -12) yields -12 with
        // the cursor on ')'. Line breaks between digits are skipped, which joins the digits into
        // one number. A lone '-' or a value outside the int range makes Convert.ToInt32 throw.
        do
        {
            buffer += lookChar;

            lookChar = seq.moveNextAndGet();
        } while (lookChar >= '0' && lookChar <= '9');
        return Convert.ToInt32(buffer);
    }

    private static bool _isLegalStatementNameChar(char c, bool head)
    {
        if (head)
        {
            // Names start with an ASCII letter or underscore; digits are allowed only after the
            // first character.
            return c >= 'A' && c <= 'Z' || c >= 'a' && c <= 'z' || c == '_';
        }
        return c >= '0' && c <= '9' || c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z' || c == '_';
    }
}
