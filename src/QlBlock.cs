/*
 * A parsed { ... } block: the parser appends statements in source order and call runs them in that
 * order, doing nothing when the block is empty.
 */
using System.Collections.Generic;

public class QlBlock : QlObject, QlCode
{
    private List<QlStatement> statements = new List<QlStatement>();

    public void call()
    {
        foreach (QlStatement statement in statements)
        {
            statement.call();
        }
    }

    public virtual void addStatement(QlStatement statement)
    {
        statements.Add(statement);
    }
}
