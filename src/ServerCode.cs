/*
 * Integer status codes; SUCCESS is compared with each finished request's response code.
 */
using UnityEngine;

public class ServerCode {
    public const int SUCCESS = 200;
    public const int DB_CONNECTION = 1000;
    public const int DB_QUERY_FAIL = 1001;
}
