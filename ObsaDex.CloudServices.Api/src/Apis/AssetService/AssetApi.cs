/*
 * Wraps the asset endpoints of a REST service: fetching one asset, listing a collection's assets
 * with an optional filter, creating an asset and deleting one. Each method first checks its
 * arguments and then builds a RestRequest with a JSON serializer and a JSON Accept header. It runs
 * the request on the RestClient inherited from BaseApi and, in a continuation, turns the HTTP
 * status into either the deserialized data or a typed exception. The methods are not async, so bad
 * arguments throw ArgumentException directly from the call before any Task exists, while server
 * errors come back through the returned Task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using RestSharp.Portable;
using RestSharp.Portable.Serializers;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.Exceptions;
using ObsaDex.CloudServices.Api.Models.AssetService;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.AssetService
{
    /// <summary>
    /// Both constructors pass BaseApi the config, the string api/v2 and a flag; the token-provider
    /// constructor passes the provider and true, and the config-only one passes null and false.
    /// </summary>
    public class AssetApi : BaseApi, IAssetApi
    {
        public AssetApi( IOauth2AccessTokenProvider tokenProvider, ApiConfig config) : base(tokenProvider, config, "api/v2", true) { }

        public AssetApi( ApiConfig config) : base(null, config, "api/v2", false) { }

        public Task<Asset> GetAssetAsync( string collectionName, string assetKey )
        {
            // Both values are formatted straight into the path assets/{collectionName}/{assetKey},
            // so each must be non-blank; whitespace-only input such as a single space is rejected
            // the same as null.
            if( string.IsNullOrWhiteSpace(collectionName) )
            {
                throw new ArgumentException("The collection name cannot be null or empty", "collectionName");
            }

            if( string.IsNullOrWhiteSpace(assetKey) )
            {
                throw new ArgumentException("The asset key cannot be null or empty", "assetKey");
            }
            
            var request = new RestRequest
                {
                    Resource = string.Format("assets/{0}/{1}", collectionName, assetKey),
                    Method = HttpMethod.Get,
                    Serializer = new JsonSerializer(),
                };
            request.AddHeader( "Accept", "application/json" );

            return RestClient
                .ExecuteAsync<Asset>( request )
                .ContinueAndPropagateExceptions( response => {
                    // Only 200 counts as success and returns response.Data. A 404 becomes
                    // ResourceDoesNotExistException, and any other code, for example 201 or 500,
                    // becomes UnexpectedServerResponseException carrying response.ToErrorString().
                    switch( response.StatusCode )
                    {
                        case HttpStatusCode.NotFound:
                            throw new ResourceDoesNotExistException( response.ToErrorString() );

                        default:
                            if( response.StatusCode != HttpStatusCode.OK )
                            {
                                throw new UnexpectedServerResponseException( response.ToErrorString() );
                            }
                            
                            return response.Data;
                    }
                } );
        }

        public Task<List<Asset>> GetAssetsInCollectionAsync( string collectionName, string filter = null )
        {
            if( string.IsNullOrWhiteSpace(collectionName) )
            {
                throw new ArgumentException("The collection name cannot be null or empty", "collectionName");
            }

            var resource = string.Format("assets/{0}", collectionName);
            // A blank filter is dropped entirely, so null, an empty string and whitespace all
            // request assets/{collectionName} with no query string.
            if( !string.IsNullOrWhiteSpace(filter) )
            {
                // The filter is percent-encoded so that spaces or an ampersand cannot break the
                // query string; for collection docs and filter a b&c the resource becomes
                // assets/docs?filter=a%20b%26c.
                resource = string.Format("{0}?filter={1}", resource, Uri.EscapeDataString(filter));
            }

            var request = new RestRequest
                {
                    Resource = resource,
                    Method = HttpMethod.Get,
                    Serializer = new JsonSerializer(),
                };
            request.AddHeader( "Accept", "application/json" );

            return RestClient
                .ExecuteAsync<List<Asset>>( request )
                .ContinueAndPropagateExceptions( response => {
                    // A 404 throws instead of giving an empty list; on 200 the caller gets
                    // whatever list was deserialized into response.Data.
                    switch( response.StatusCode )
                    {
                        case HttpStatusCode.NotFound:
                            throw new ResourceDoesNotExistException( response.ToErrorString() );

                        default:
                            if( response.StatusCode != HttpStatusCode.OK )
                            {
                                throw new UnexpectedServerResponseException( response.ToErrorString() );
                            }
                            
                            return response.Data;
                    }
                } );
        }

        public Task<Asset> CreateAssetAsync( CreateAssetRequest createRequest )
        {
            // The checks run in order before any request is built and the first failure wins, so a
            // request with a blank collection name and blank content reports only the collection
            // name.
            if( string.IsNullOrWhiteSpace(createRequest.CollectionName) )
            {
                throw new ArgumentException( "The collection name cannot be null or empty" );
            }

            // Only upper-case letters are refused, while digits, hyphens and other symbols pass;
            // my-docs-2 is accepted and My-docs is not.
            if( createRequest.CollectionName.ToCharArray().Any(char.IsUpper) )
            {
                throw new ArgumentException( "The collection name must contain only lower-case characters" );
            }

            if( string.IsNullOrWhiteSpace(createRequest.Name) )
            {
                throw new ArgumentException( "The asset name cannot be null or empty" );
            }

            if( string.IsNullOrWhiteSpace(createRequest.Content) )
            {
                throw new ArgumentException( "The asset content cannot be null or empty");
            }

            var request = new RestRequest
                {
                    Resource = "assets",
                    Method = HttpMethod.Post,
                    Serializer = new JsonSerializer(),
                };
            request.AddHeader( "Accept", "application/json" );
            // The whole CreateAssetRequest is serialized by the request's JsonSerializer and sent
            // as the POST body.
            request.AddBody( createRequest );

            return RestClient
                .ExecuteAsync<Asset>( request )
                .ContinueAndPropagateExceptions( response => {
                    // Besides 404, create maps 401 to UnauthorizedException and 409 to
                    // ResourceAlreadyExistsException. A 201 still counts as unexpected, because
                    // only 200 succeeds.
                    switch( response.StatusCode )
                    {
                        case HttpStatusCode.Unauthorized:
                            throw new UnauthorizedException( response.ToErrorString() );

                        case HttpStatusCode.NotFound:
                            throw new ResourceDoesNotExistException( response.ToErrorString() );

                        case HttpStatusCode.Conflict:
                            throw new ResourceAlreadyExistsException( response.ToErrorString() );

                        default:
                            if( response.StatusCode != HttpStatusCode.OK )
                            {
                                throw new UnexpectedServerResponseException( response.ToErrorString() );
                            }

                            return response.Data;
                    }
                } );
        }

        public Task DeleteAssetAsync( string collectionName, string assetKey )
        {
            if( string.IsNullOrWhiteSpace(collectionName) )
            {
                throw new ArgumentException("The collection name cannot be null or empty", "collectionName");
            }

            if( string.IsNullOrWhiteSpace(assetKey) )
            {
                throw new ArgumentException("The asset key cannot be null or empty", "assetKey");
            }
            
            var request = new RestRequest
                {
                    Resource = string.Format("assets/{0}/{1}", collectionName, assetKey),
                    Method = HttpMethod.Delete,
                    Serializer = new JsonSerializer(),
                };
            request.AddHeader( "Accept", "application/json" );

            // Nothing is read from the body on delete; the continuation returns true only so it
            // has a value, and callers see a plain Task that completes on 200.
            return RestClient
                .ExecuteAsync( request )
                .ContinueAndPropagateExceptions( response => {
                    switch( response.StatusCode )
                    {
                        case HttpStatusCode.Unauthorized:
                            throw new UnauthorizedException( response.ToErrorString() );

                        case HttpStatusCode.NotFound:
                            throw new ResourceDoesNotExistException( response.ToErrorString() );

                        default:
                            if( response.StatusCode != HttpStatusCode.OK )
                            {
                                throw new UnexpectedServerResponseException( response.ToErrorString() );
                            }

                            return true;
                    }
                } );
        }
    }
}
