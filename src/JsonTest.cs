/*
 * On Start, passes four hand-written JSON samples to NpcJsonManager.CovertJsonToPrototype, one for
 * each type from 1 to 4, so the parsed contents appear in the debug log. The returned objects are
 * discarded.
 */
using UnityEngine;
//======================================================
public class  JsonTest : MonoBehaviour {
    void Start()
    {
        string data1 = "{\"type\": 1,\"msg\": \"XXX\"}";
        string data2 = "{\"type\": 2,\"msg\": \"XXX\",\"entry\": {\"1\": \"选项1\",\"2\": \"选项2\",\"3\": \"选项3\",\"4\": \"选项4\",\"5\": \"选项5\",\"6\": \"选项6\"}}";
        // Entry fields here are JSON strings. The buy-item parser runs int.Parse on them, so they
        // must be numeric text.
        string data3 = "{\"type\": 3,\"msg\": \"XXX\",\"entry\": {\"1\" : {\"costType\":\"1\", \"costId\":\"-1\",\"costAmount\":\"1\",\"itemAmount\":\"1\"},\"2\" : {\"costType\":\"2\", \"costId\":\"-2\",\"costAmount\":\"2\",\"itemAmount\":\"2\"}}}";
        string data4 = "{\"type\": 4,\"msg\": \"XXX\",\"entry\": {\"1\": {\"name\": \"张三\",\"level\": 34,\"winCount\": \"1\"},\"2\": {\"name\": \"李四\",\"level\": 94,\"winCount\": \"2\"}}}";

        NpcJsonManager.CovertJsonToPrototype(data1);
        NpcJsonManager.CovertJsonToPrototype(data2);
        NpcJsonManager.CovertJsonToPrototype(data3);
        NpcJsonManager.CovertJsonToPrototype(data4);
     }

    void Update()
    {
    }
}
